using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Every test starts on an empty scene with fresh time, PlayerPrefs and records.</summary>
public abstract class TestBase
{
	protected TestBase ()
	{
		Engine.Reset ();
		HealthScript.prisonerDeathCount = HealthScript.PoliceDeathCount = HealthScript.TotalEnemies = 0;
		AtmMachineHits.MachinesDone = AtmMachineHits.MoneyDone = 0;
	}

	protected static GameObject Make (string name, GameObject parent = null, string tag = "Untagged", bool active = true) { return MeleeLevel.Make (name, parent, tag, active); }
	protected static T With<T> (GameObject go, System.Action<T> fill = null) where T : Component { return MeleeLevel.With (go, fill); }
	protected static void Load (System.Action build, int index = 1, string name = "Level1") { Engine.Load (index, name, build); }

	/// <summary>Loads a melee level, confirms the objective and waits for every enemy to spawn.</summary>
	protected static MeleeLevel Play (int number = 2, params string[] positions)
	{
		var level = MeleeLevel.Build (number, positions);
		level.RunUntil (() => level.OkBtn.activeSelf, 30);
		level.UIManager.ObjectiveOkBtnPressed (level.OkBtn);
		level.RunUntil (() => level.Generator.TotalPositions == 0, 5);
		level.Step ();
		return level;
	}
}
