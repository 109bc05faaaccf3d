// Lays out a level as the Unity editor would, and hits as the physics would.
using UnityEngine;

public static class level_layout {
	public static InGameGUI gui;
	static GameObject bullet_prefab, blood_prefab;

	/// <summary>
	/// Clears Engine.scene first, so each call starts a fresh level.
	/// </summary>
	public static void load () {
		Engine.scene.Clear();
		make("Player", 0, 0, -30);
		make("MainCamera", 0, 2, -30).AddComponent<Camera>();
		// Spot 0 sits at x 10 and spot 1 at x -10.
		make("dest_pos").AddComponent<dest_positions>().dest_pos = new[] { make("spot", 10).transform, make("spot", -10).transform };
		gui = make("ingamegui").AddComponent<InGameGUI>();
		gui.soldier_killed_text = gui.gameObject.AddComponent<UnityEngine.UI.Text>();
		// The bullet and blood templates are switched off, so Engine.Frame neither starts nor
		// updates them and tag searches skip them, while copies made by Instantiate start out
		// active.
		bullet_prefab = make("enemy_bullet");
		bullet_prefab.AddComponent<enemy_bullet_mover>();
		bullet_prefab.SetActive(false);
		blood_prefab = make("blood");
		blood_prefab.SetActive(false);
	}

	/// <summary>
	/// The name doubles as the tag, and the GameObject constructor adds the object to Engine.scene.
	/// </summary>
	public static GameObject make (string tag, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject(tag) { tag = tag };
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	public static enemy_controller soldier (float x, float z, int pos_id) {
		GameObject g = make("enemy_soldier", x, 0, z);
		g.AddComponent<UnityEngine.AI.NavMeshAgent>();
		g.AddComponent<Rigidbody>().isKinematic = true;
		enemy_controller s = g.AddComponent<enemy_controller>();
		s.anim = g.AddComponent<Animation>();
		s.animations = new[] { "run", "", "", "", "die", "fire", "blast" };
		s.bullet_prefab = bullet_prefab;
		s.blood_prefab = blood_prefab;
		s.bullet_fire_pos = s.blood_ins_pos = g.transform;
		s.my_spawn_id(pos_id);
		return s;
	}

	/// <summary>
	/// With no physics, a hit is imitated by sending OnTriggerEnter with a collider on a new object
	/// tagged Bullet; a null damage adds no Damage component.
	/// </summary>
	public static void hit (enemy_controller s, int? damage) {
		GameObject b = make("Bullet");
		if (damage != null) b.AddComponent<Damage>().damage = damage.Value;
		s.gameObject.SendMessage("OnTriggerEnter", b.AddComponent<Collider>());
	}
}
