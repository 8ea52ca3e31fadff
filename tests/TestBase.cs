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
}
