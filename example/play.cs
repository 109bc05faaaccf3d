#!/usr/bin/env dotnet
#:project ../src/game.csproj
#:include level_layout.cs
#:property Nullable=disable
// Plays a small level as the Unity engine would.
using UnityEngine;

level_layout.load();
enemy_controller[] soldiers = { level_layout.soldier(0, 0, 1), level_layout.soldier(0, 20, -1) };
rotate wheel = new GameObject("wheel").AddComponent<rotate>();

// Each Engine.Frame(32) adds 32 × 1/64 = 0.5 s, so eight lines print before Time.time reaches 4.
while (Time.time < 4) {
	Engine.Frame(32);
	System.Console.WriteLine($"{Time.time} s: soldiers {soldiers[0].transform.position} {soldiers[1].transform.position}, bullets {GameObject.FindGameObjectsWithTag("enemy_bullet").Length}, wheel {wheel.transform.eulerAngles.y}°");
}
// The tests expect a hit without Damage to cost 50, so these two hits add up to 60 + 50 = 110.
foreach (int? damage in new int?[] { 60, null }) {
	level_layout.hit(soldiers[0], damage);
	System.Console.WriteLine($"hit, Damage {damage?.ToString() ?? "none"}: {soldiers[0].gameObject.tag}, kills {GameManager.soldier_killed}, label '{level_layout.gui.soldier_killed_text.text}'");
}
