// A plain stand-in for the Unity engine: only what the scripts call, and a frame loop. No physics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance (Vector3 a, Vector3 b) { Vector3 d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float max_step) {
			float dist = Distance(current, target);
			return dist <= max_step ? target : current + (target - current) * (max_step / dist);
		}
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion { public static readonly Quaternion identity; }

	public class HideInInspectorAttribute : Attribute {}

	/// <summary>
	/// deltaTime is a fixed, writable 1/64 s here; in Unity it is read-only and measured each
	/// frame.
	/// </summary>
	public static class Time { public static float deltaTime = 1 / 64f, time; }

	public static class Random {
		static readonly System.Random rng = new System.Random();
		public static int Range (int min, int max) => rng.Next(min, max);
		public static float Range (float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}

	public class Object {
		public string name;
		/// <summary>
		/// The rotation argument is ignored, while Unity applies it; components are copied with
		/// MemberwiseClone, so reference fields such as arrays stay shared with the original,
		/// whereas Unity gives the copy its own serialized arrays.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.position = position;
			foreach (Component c in original.components) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}
		public static void Destroy (GameObject obj, float t = 0) { obj.destroy_at = Time.time + t; }
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, started;
		internal float destroy_at = float.PositiveInfinity;
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws for a tag not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform = new Transform();
		public GameObject (string name) { this.name = name; Engine.scene.Add(this); }
		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
		public void SetActive (bool value) { active = value; }
		// Calls the method, public or not, on each component that has it.
		public void SendMessage (string method_name, object value = null) {
			foreach (Component c in components) {
				c.GetType().GetMethod(method_name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(c, value == null ? null : new[] { value });
			}
		}
		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.scene.Where(g => g.active && g.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
		public bool CompareTag (string tag) => gameObject.tag == tag;
	}

	public class MonoBehaviour : Component {
		public static void print (object message) { Console.WriteLine(message); }
	}

	public class Transform {
		public Vector3 position, eulerAngles;
		public void Rotate (float x, float y, float z) { eulerAngles += new Vector3(x, y, z); }
		/// <summary>
		/// Only the yaw is set; Unity's LookAt also tilts the transform toward a point above or
		/// below it.
		/// </summary>
		public void LookAt (Vector3 point) {
			Vector3 d = point - position;
			eulerAngles = new Vector3(0, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
		}
	}

	public class Camera : Component {
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	public class Collider : Component {}

	public class Rigidbody : Component { public bool isKinematic, useGravity; }

	public class AnimationState { public float speed = 1; }

	// Each clip lasts one second at its speed.
	public class Animation : Component {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float time;
		public AnimationState this[string clip] => states.TryGetValue(clip, out AnimationState s) ? s : states[clip] = new AnimationState();
		/// <summary>
		/// fade_length is ignored and the clip switches at once; Unity blends over that many
		/// seconds.
		/// </summary>
		public void CrossFade (string clip, float fade_length) { playing = clip; time = 0; }
		public bool IsPlaying (string clip) => playing == clip;
		public void Stop () { playing = null; }
		void Update () {
			if (playing != null && (time += Time.deltaTime * this[playing].speed) >= 1) playing = null;
		}
	}

	// The engine's part: plays frames, as a running level does.
	public static class Engine {
		public static readonly List<GameObject> scene = new List<GameObject>();
		public static void Frame (int frames = 1) {
			for (int i = 0; i < frames; i++) {
				GameObject[] live = scene.Where(g => g.active).ToArray();
				foreach (GameObject g in live.Where(g => !g.started)) { g.started = true; g.SendMessage("Start"); }
				foreach (GameObject g in live) g.SendMessage("Update");
				Time.time += Time.deltaTime;
				scene.RemoveAll(g => g.destroy_at <= Time.time);
			}
		}
	}
}

namespace UnityEngine.AI {
	// Walks straight: there is no navigation mesh.
	public class NavMeshAgent : Component {
		public float speed;
		Vector3? destination;
		public void Warp (Vector3 position) { transform.position = position; }
		public void SetDestination (Vector3 target) { destination = target; }
		public void Stop (bool stop_updates = false) { ResetPath(); }
		public void ResetPath () { destination = null; }
		void Update () {
			if (destination != null) transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * Time.deltaTime);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
}
