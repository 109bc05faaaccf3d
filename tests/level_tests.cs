/*
 * Runs the game scripts frame by frame with Engine.Frame, checking tags, positions, bullets, the
 * kill label and console output. xUnit makes a new instance per test, so the constructor reloads
 * the scene and zeroes the kill count each time; Time.time is never reset, so tests check time
 * differences and frame counts, not clock values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene is static: these tests stay in one class, so they never run in parallel.
public class level_tests {
	public level_tests () {
		level_layout.load();
		GameManager.soldier_killed = 0;
	}

	static enemy_controller soldier (float x, float z = 0, int pos_id = 0) => level_layout.soldier(x, z, pos_id);

	static string label => level_layout.gui.soldier_killed_text.text;

	static void hit (enemy_controller s, int? damage) => level_layout.hit(s, damage);

	[Fact]
	public void rotate_spins_about_its_axis_and_logs_any_other () {
		// The test expects 10 degrees a second on the chosen axis, so one 1/64 s frame gives
		// 0.15625.
		float d = 10 * Time.deltaTime;
		StringWriter log = new StringWriter();
		// Output is captured so the warning can be checked; only the uppercase Y, which doesn't
		// match y, should log and stay unturned.
		System.Console.SetOut(log);
		foreach ((string axis, Vector3 angles) in new[] { ("y", new Vector3(0, d, 0)), ("x", new Vector3(d, 0, 0)), ("z", new Vector3(0, 0, d)), ("-z", new Vector3(0, 0, -d)), ("Y", default) }) {
			rotate r = new GameObject("wheel " + axis).AddComponent<rotate>();
			r.rotate_along = axis;
			Engine.Frame();
			Assert.Equal(angles, r.transform.eulerAngles);
		}
		Assert.Equal("please! check your cordinate for rotating for wheel Y", log.ToString().Trim());
	}

	[Fact]
	public void a_soldier_runs_to_its_spot_or_a_random_one_then_stops_and_fires () {
		enemy_controller s = soldier(0, 0, 1);
		// Unset (-1) or out of range (2), the spot is random.
		enemy_controller[] others = Enumerable.Range(0, 20).Select(i => soldier(0, 0, i % 2 == 0 ? -1 : 2)).ToArray();
		Engine.Frame(120);
		Assert.InRange(s.transform.position.x, -9.9f, -9);
		Assert.True(s.anim.IsPlaying("fire"));
		// Twenty random picks are expected to reach both the spot at x 10 and the one at x -10.
		Assert.Contains(others, o => o.transform.position.x >= 9);
		Assert.Contains(others, o => o.transform.position.x <= -9);
		// Mode 1 halts the soldier: the firing clip is not replayed.
		level_layout.gui.Mode = 1;
		Engine.Frame(64);
		Assert.False(s.anim.IsPlaying("fire"));
	}

	[Fact]
	public void a_firing_soldier_shoots_once_a_clip_loop_at_the_camera_and_every_fifth_at_the_players_start () {
		soldier(10);
		// The player is moved only after the first frame; the fifth shot is expected at the old
		// position, not at (5, 0, 5).
		Engine.Frame();
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Vector3 player_start = player.position;
		player.position = new Vector3(5, 0, 5);
		List<(float time, enemy_bullet_mover bullet)> shots = new();
		for (int f = 0; f < 384; f++) {
			Engine.Frame();
			// The inactive template never matches the tag; each bullet is logged at the time it
			// first appears.
			foreach (GameObject b in GameObject.FindGameObjectsWithTag("enemy_bullet")) {
				if (!shots.Any(shot => shot.bullet.gameObject == b)) shots.Add((Time.time, b.GetComponent<enemy_bullet_mover>()));
			}
		}
		Assert.Equal(6, shots.Count);
		// Shots are exactly 1 s apart, one loop of a one-second clip; sums of 1/64 are exact in
		// float, so equality holds.
		for (int i = 1; i < 6; i++) Assert.Equal(1, shots[i].time - shots[i - 1].time);
		foreach ((float _, enemy_bullet_mover b) in shots.Take(4)) {
			Vector3 offset = b.target - Camera.main.transform.position;
			Assert.Contains(offset.x, new[] { -2f, -1f, 0f, 1f });
			Assert.InRange(offset.y, -1.5f, 0.5f);
			Assert.Equal(0, offset.z);
		}
		Assert.Equal(player_start, shots[4].bullet.target);
		// At 50 units a second, the first bullet has had at least five seconds to reach its target
		// and be destroyed.
		Assert.DoesNotContain(shots[0].bullet.gameObject, Engine.scene);
	}

	[Fact]
	public void a_hit_costs_its_damage_or_50_and_a_death_counts_once () {
		enemy_controller s = soldier(10);
		Engine.Frame();
		// A hit without Damage is expected to cost 50, so 50 + 49 = 99 leaves the soldier alive
		// and the next single point kills it; a later hit must not count a second kill.
		hit(s, null);
		hit(s, 49);
		Assert.Equal("enemy_soldier", s.gameObject.tag);
		hit(s, 1);
		Assert.Equal("dead_soldier", s.gameObject.tag);
		hit(s, null);
		Assert.True(s.anim.IsPlaying("die"));
		Assert.Equal("1", label);
		// Removal is expected 256 frames (4 s) after the fatal hit: still present after 255, gone
		// after one more.
		Engine.Frame(255);
		Assert.Contains(s.gameObject, Engine.scene);
		Engine.Frame();
		Assert.DoesNotContain(s.gameObject, Engine.scene);
	}

	[Fact]
	public void a_hit_over_80_blasts_every_other_soldier_within_15_units () {
		enemy_controller struck = soldier(10), near = soldier(10, 14), far = soldier(10, 20);
		Engine.Frame();
		// near is 14 units away, inside 15, and far 20; 80 damage neither kills nor blasts, while
		// 81 more brings the total to 161 and, being over 80, blasts near.
		hit(struck, 80);
		Assert.Equal("enemy_soldier", near.gameObject.tag);
		hit(struck, 81);
		Assert.True(struck.anim.IsPlaying("die"));
		Assert.Equal("dead_soldier", near.gameObject.tag);
		Assert.False(near.GetComponent<Rigidbody>().isKinematic);
		Assert.True(near.anim.IsPlaying("blast"));
		Assert.Equal(0.8f, near.anim["blast"].speed);
		Assert.Equal("enemy_soldier", far.gameObject.tag);
		Assert.Equal("2", label);
	}

	[Fact]
	public void damage_is_costs_its_amount_and_an_air_strike_always_kills () {
		// Only b has an explosion template, kept inactive so the tag search finds just the copy it
		// spawns.
		enemy_controller a = soldier(10), b = soldier(-10, 0, 1), c = soldier(10);
		b.air_strike_explosion = level_layout.make("explosion");
		b.air_strike_explosion.SetActive(false);
		Engine.Frame();
		a.damage_is(99.9f);
		Assert.Equal("enemy_soldier", a.gameObject.tag);
		a.damage_is(1);
		b.die_with_air_strike();
		c.die_with_air_strike();
		Assert.All(new[] { a, b, c }, s => Assert.Equal("dead_soldier", s.gameObject.tag));
		Assert.Single(GameObject.FindGameObjectsWithTag("explosion"));
		Assert.Equal("3", label);
	}
}
