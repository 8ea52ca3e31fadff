/*
 * Drives melee levels built by MeleeLevel through spawning, strikes, enemy deaths and the player's
 * death, checking the counter text, health bars, panels, sounds and saved progress. A test either
 * builds a level and steps it by hand or uses Play from TestBase, which confirms the objective and
 * waits until the generator has no positions left. Damage is applied through MeleeLevel.Strike, so
 * every expected health value follows from how many strikes were made.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MeleeTests : TestBase
{
	/// <summary>
	/// The tests compare the counter as on-screen text such as "0 / 6", so any change to its format
	/// breaks them.
	/// </summary>
	static string Counter (MeleeLevel level) { return level.Counter.GetComponent<Text> ().text; }

	[Fact]
	public void EnemySpawn_EachPositionGetsThePrefabItsNameAsksFor ()
	{
		// Three positions are passed here, but after one step the counter already reads 6 as its
		// total.
		var level = MeleeLevel.Build (2, "Guard", "Male2Roam", "Female");
		level.Step ();
		Assert.Equal ("0 / 6", Counter (level));
		// Spawning only proceeds once OK is pressed; the second wait ends when the generator has
		// used up every position.
		level.RunUntil (() => level.OkBtn.activeSelf, 30);
		level.UIManager.ObjectiveOkBtnPressed (level.OkBtn);
		level.RunUntil (() => level.Generator.TotalPositions == 0, 5);

		// Sorting by name makes the check independent of spawn order; each clone is named after
		// the prefix of its position, so "Male2Roam" yields "Male2(Clone)".
		var spawned = level.Enemies.Select (e => (e.name, e.transform.position)).OrderBy (e => e.name).ToArray ();
		Assert.Equal (new[] { "Female(Clone)", "Guard(Clone)", "Male2(Clone)" }, spawned.Select (e => e.name));
		foreach (var (name, position) in spawned) {
			// Dropping the clone suffix and matching by prefix pairs "Male2" with "Male2Roam";
			// Single throws if two positions share that prefix.
			var pos = GameObject.FindGameObjectsWithTag ("PrisonerPos").Single (p => p.name.StartsWith (name.Replace ("(Clone)", "")));
			Assert.Equal (0f, Vector3.Distance (pos.transform.position, position), 3);
		}
		// Level 2 is not a bat level, so no spawned enemy shows its bat.
		Assert.All (level.Enemies, e => Assert.False (e.GetComponent<ActiveWeapon> ().BatWeapon.activeSelf));
		Assert.True (GameObject.Find ("Audios").transform.FindChild ("Buzzer").GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void EnemySpawn_BatLevelsArmEveryEnemy ()
	{
		// On level 6 every enemy carries a bat: the bat is active, the animator's Sword flag is
		// set and WeaponHit is off on all hand colliders.
		var level = Play (6, "Guard", "Male1");
		Assert.Equal (2, level.Enemies.Length);
		Assert.All (level.Enemies, e => {
			Assert.True (e.GetComponent<ActiveWeapon> ().BatWeapon.activeSelf);
			Assert.True (e.GetComponent<Animator> ().GetBool ("Sword"));
			Assert.All (e.GetComponent<ActiveWeapon> ().handColliders, h => Assert.False (h.GetComponent<WeaponHit> ().enabled));
		});
	}

	[Fact]
	public void MeleeCombat_StrikesLowerTheBarAndTheFifthKills ()
	{
		var level = Play (2, "Guard");
		var enemy = level.Enemies[0];
		var health = enemy.GetComponent<HealthScript> ();
		var hitSound = GameObject.Find ("ParticleList").GetComponent<AssignPArticleList> ().HitSound;

		// Attack1 outside a punch or slash state deals nothing.
		level.Player.GetComponent<Animator> ().SetBool ("Attack1", true);
		level.Step ();
		level.Player.GetComponent<Animator> ().Play ("Idle");
		level.PlayerHands[0].SendMessage ("OnTriggerEnter", enemy.GetComponent<Collider> ());
		Assert.Equal (health.MaxHealth, health.currentHealth);
		level.Player.GetComponent<Animator> ().SetBool ("Attack1", false);

		MeleeLevel.Strike (level, level.Player, enemy);
		// One strike takes 30 of 110 off the bar's scale, leaving 1 - 30/110, about 0.7273.
		Assert.Equal (1 - 30f / 110f, health.Bar.transform.localScale.y, 4);
		Assert.True (health.Bar.transform.parent.gameObject.activeSelf);
		Assert.True (enemy.GetComponent<NavAgentMove> ().enabled && enemy.GetComponent<AIEnemyHit> ().enabled);
		Assert.Equal (1, hitSound.playCount);
		Assert.Contains (GameObject.FindGameObjectsWithTag ("Untagged"), g => g.name.StartsWith ("Blood"));

		for (int i = 0; i < 3; i++) MeleeLevel.Strike (level, level.Player, enemy);
		// Four strikes remove 120, which is more than 110, so the bar is clamped at 0 while the
		// enemy still lives; only the fifth strike sets isDead.
		Assert.Equal (0f, health.Bar.transform.localScale.y);
		Assert.False (health.isDead);
		MeleeLevel.Strike (level, level.Player, enemy);
		Assert.True (health.isDead);
		Assert.True (enemy.GetComponent<Animator> ().GetBool ("PersonDead"));
	}

	[Fact]
	public void MeleeCombat_LastDeathShowsSuccessAndSavesProgress ()
	{
		// Medium progress starts at 2, and clearing the level should raise it to 3.
		PlayerPrefs.SetInt ("Medium", 2);
		void BeatAll (MeleeLevel l)
		{
			foreach (var enemy in l.Enemies)
				while (!enemy.GetComponent<HealthScript> ().isDead) MeleeLevel.Strike (l, l.Player, enemy);
		}
		// With no positions given, the level's own set is used, and the counter later shows it as
		// five enemies.
		var level = Play ();
		BeatAll (level);
		Assert.False (level.SuccessPanel.activeSelf);
		// Success is delayed; after 3.2 time units the dead enemies are gone and the panel is up.
		level.Run (3.2f);
		Assert.Empty (level.Enemies);
		Assert.Equal ("5 / 5", Counter (level));
		Assert.True (level.SuccessPanel.activeSelf);
		Assert.False (level.GameplayUI.activeSelf);
		Assert.Equal (3, PlayerPrefs.GetInt ("Medium"));
		Assert.False (level.Player.GetComponent<Animator> ().enabled);
		Assert.Contains ("interstitial 4", ConsoliAds.Instance.shown);
		Assert.Equal (0, HealthScript.prisonerDeathCount);

		// A second run on a bat level checks that the success panel also appears when the enemies
		// carry bats.
		level = Play (4, "Guard", "Male1");
		BeatAll (level);
		level.Run (3.2f);
		Assert.True (level.SuccessPanel.activeSelf);
	}

	[Fact]
	public void MeleeCombat_PlayerDeathSlowsTimeSwitchesCameraAndFails ()
	{
		var level = Play (2, "Guard");
		var enemy = level.Enemies[0];
		var slider = level.Player.GetComponent<HealthScript> ().PlayerSlider;

		// An active shield blocks the hit, so the slider stays at 1.
		level.Player.GetComponent<ActiveWeapon> ().isShieldActive = true;
		MeleeLevel.Strike (level, enemy, level.Player);
		Assert.Equal (1f, slider.value);
		level.Player.GetComponent<ActiveWeapon> ().isShieldActive = false;

		MeleeLevel.Strike (level, enemy, level.Player);
		// Each unshielded hit takes 0.1 off the slider, so ten hits empty it.
		Assert.Equal (0.9f, slider.value, 4);
		for (int i = 0; i < 9; i++) MeleeLevel.Strike (level, enemy, level.Player);
		Assert.Equal (0f, slider.value);
		// The player's death slows time to 0.3 and swaps the main camera for the player's EndCam;
		// the fail panel and its sound come only after about 10 s.
		Assert.Equal (0.3f, Time.timeScale);
		Assert.True (level.Player.transform.FindChild ("EndCam").GetComponent<Camera> ().enabled);
		Assert.False (GameObject.Find ("Main Camera"));
		Assert.False (level.FailPanel.activeSelf);
		level.Run (10.2f);
		Assert.True (level.FailPanel.activeSelf);
		Assert.Equal (1, level.Audios.transform.FindChild ("LevelFailSound").GetComponent<AudioSource> ().playCount);
	}
}
