// The start: plays a Medium level-2 melee level through the game's scripts and tells on standard
// output what happens (the scripts' own logs go to standard error).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main ()
	{
		// Clears PlayerPrefs, time and every recorded call, so no earlier run leaks into this one.
		Engine.Reset ();
		var level = MeleeLevel.Build ();
		Console.WriteLine ("Level 2 (Medium) loaded; time stands still while the objective types out.");
		// Waits at most 30 s (1500 frames) for the OK button to show.
		level.RunUntil (() => level.OkBtn.activeSelf, 30);
		Console.WriteLine ("Objective: \"" + level.ScriptManager.Objective.text + "\"; OK pressed.");
		// The handler is called directly, standing for a tap on the button.
		level.UIManager.ObjectiveOkBtnPressed (level.OkBtn);

		// Waits at most 5 s and goes on whether or not the count was reached.
		level.RunUntil (() => level.Enemies.Length == level.Generator.TotalPositions + 5, 5);
		foreach (var e in level.Enemies)
			Console.WriteLine ("Spawned " + e.name + " at " + e.transform.position);
		Console.WriteLine ("Counter shows " + level.Counter.GetComponent<Text> ().text);

		// Gives the prisoners 100 frames to approach.
		level.Run (2);
		foreach (var e in level.Enemies)
			Console.WriteLine (e.name + " closes in on the player: " + Vector3.Distance (e.transform.position, level.Player.transform.position).ToString ("F1") + " m away");

		// The living prisoners are fought one at a time, each struck until dead.
		while (level.Enemies.Any (e => !e.GetComponent<HealthScript> ().isDead)) {
			var enemy = level.Enemies.First (e => !e.GetComponent<HealthScript> ().isDead);
			var health = enemy.GetComponent<HealthScript> ();
			while (!health.isDead) {
				MeleeLevel.Strike (level, level.Player, enemy);
				Console.WriteLine ("Hit " + enemy.name + ": health " + health.currentHealth + " / " + health.MaxHealth);
			}
			Console.WriteLine (enemy.name + " is down");
			// A destroyed object compares as false, so this waits up to 4 s for the prisoner to be
			// removed.
			level.RunUntil (() => !enemy, 4);
			Console.WriteLine ("Counter shows " + level.Counter.GetComponent<Text> ().text);
		}

		level.RunUntil (() => level.SuccessPanel.activeSelf, 5);
		Console.WriteLine (level.SuccessPanel.activeSelf ? "Level success panel shown" : "The level did not end in success");
		Console.WriteLine ("Progress saved: Medium = " + PlayerPrefs.GetInt ("Medium"));
		// The exit code is 0 on success and 1 otherwise.
		return level.SuccessPanel.activeSelf ? 0 : 1;
	}
}
