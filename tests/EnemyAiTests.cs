/*
 * Exercises enemy movement and combat components on levels built by Play, where level.Enemies
 * holds the spawned characters and level.Player the player. Tests trigger behaviour by sending
 * OnTriggerEnter messages or calling MeleeLevel.Strike, then step time and check NavAgentMove's
 * enabled flag and FollowObject together with Animator bools.
 */
using UnityEngine;
using Xunit;

public class EnemyAiTests : TestBase
{
	[Fact]
	public void PoliceEnemy_WalksToItsTargetAndAttacksOnItsCooldown ()
	{
		var level = Play (2, "Guard");
		var enemy = level.Enemies[0];
		var anim = enemy.GetComponent<Animator> ();
		level.Step ();
		Assert.True (enemy.GetComponent<NavAgentMove> ().enabled);
		Assert.Same (level.Player, enemy.GetComponent<NavAgentMove> ().FollowObject);
		Assert.True (anim.GetBool ("Walking"));

		// RunUntil reports whether the condition came true within the given seconds; the attacking
		// enemy must stand within 1.2 units of the player, plus 0.01 of float slack.
		Assert.True (level.RunUntil (() => anim.GetBool ("Attack1"), 5));
		Assert.True (Vector3.Distance (enemy.transform.position, level.Player.transform.position) <= 1.2f + 0.01f);
		Assert.False (anim.GetBool ("Walking"));

		// attackCoolDown 2.5 draws a wait of 1.25 to 2.5 s between attacks, at any frame rate.
		int attacks = 0;
		// Starting at true means an attack already running when the loop begins is not counted.
		bool was = true;
		// 1000 steps of 0.01 s make 10 s; waits of 1.25 to 2.5 s allow from 10 / 2.5 = 4 up to 10
		// / 1.25 = 8 attacks, counted only on the frame Attack1 turns on.
		for (int i = 0; i < 1000; i++) {
			Engine.Step (0.01f);
			if (anim.GetBool ("Attack1") && !was) attacks++;
			was = anim.GetBool ("Attack1");
		}
		Assert.InRange (attacks, 4, 8);

		// Once the player is marked dead, the one-second run lets any current attack end, and no
		// new attack may start in the next 4 s.
		level.Player.GetComponent<Animator> ().SetBool ("PersonDead", true);
		level.Run (1f);
		Assert.False (level.RunUntil (() => anim.GetBool ("Attack1"), 4));
	}

	[Fact]
	public void TriggerZones_PrisonersChasePlayerOrPartner_PartnersChasePrisonersOnly ()
	{
		var level = Play (2, "Guard", "Male1");
		level.Player.transform.position = new Vector3 (100, 0, 0);
		var partner = level.Enemies[0];
		var prisoner = level.Enemies[1];
		var partnerZone = partner.transform.FindChild ("Zone").gameObject;
		// Tagged Partner, the zone ignores the player and reacts only to a prisoner, which the
		// partner then chases with AIEnemyHit on.
		partnerZone.tag = "Partner";
		level.Step ();

		partnerZone.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.False (partner.GetComponent<NavAgentMove> ().enabled);
		partnerZone.SendMessage ("OnTriggerEnter", prisoner.GetComponent<Collider> ());
		Assert.Same (prisoner, partner.GetComponent<NavAgentMove> ().FollowObject);
		Assert.True (partner.GetComponent<AIEnemyHit> ().enabled);

		partner.tag = "Partner";
		// A prisoner's zone reacts to the partner, so the prisoner chases it.
		prisoner.transform.FindChild ("Zone").SendMessage ("OnTriggerEnter", partner.GetComponent<Collider> ());
		Assert.Same (partner, prisoner.GetComponent<NavAgentMove> ().FollowObject);
		Assert.True (prisoner.GetComponent<NavAgentMove> ().enabled);
	}

	[Fact]
	public void NonPoliceAgent_WalksToTheClickedPoint ()
	{
		var level = Play (2, "Guard");
		level.Player.transform.position = new Vector3 (100, 0, 0);
		var ground = MeleeLevel.Make ("Ground");
		MeleeLevel.With<BoxCollider> (ground).size = new Vector3 (100, 0.1f, 100);
		var enemy = level.Enemies[0];
		enemy.transform.position = new Vector3 (20, 0, 20);
		var mover = enemy.GetComponent<NavAgentMove> ();
		// With police off, the agent is expected to walk to clicked points instead of following a
		// target.
		mover.police = false;
		mover.enabled = true;
		level.Step ();

		// A click at the screen center is expected to hit the ground at the origin; the collider
		// is 0.1 thick, so its top is at y 0.05.
		Input.PressMouse (0, new Vector3 (Screen.width / 2f, Screen.height / 2f, 0));
		level.Step ();
		var destination = enemy.GetComponent<NavMeshAgent> ().destination;
		Assert.True (Vector3.Distance (destination, new Vector3 (0, 0.05f, 0)) < 0.1f);
		level.Run (8);
		// After 8 s the agent stands 1.2 units short of the point, the same gap seen in the police
		// test.
		Assert.Equal (1.2f, Vector3.Distance (enemy.transform.position, destination), 2);
	}

	[Fact]
	public void AnimatedBystander_WithPolicePrefatHit_ChasesAPrisonerThatHitsIt ()
	{
		var level = Play (2, "Guard");
		level.Player.transform.position = new Vector3 (100, 0, 0);
		var police = (GameObject)Object.Instantiate (level.Generator.policePrefabs[1], new Vector3 (0, 0, 3), Quaternion.identity);
		police.tag = "Police";
		MeleeLevel.With<PolicePrefatHit> (police);
		level.Step ();

		// A strike from the player only makes the bystander flinch and stop; a strike from a
		// prisoner makes it chase that prisoner. GettingHit clears within 0.8 s.
		MeleeLevel.Strike (level, level.Player, police);
		Assert.True (police.GetComponent<Animator> ().GetBool ("GettingHit"));
		Assert.False (police.GetComponent<NavAgentMove> ().enabled);

		var prisoner = level.Enemies[0];
		MeleeLevel.Strike (level, prisoner, police);
		Assert.Same (prisoner, police.GetComponent<NavAgentMove> ().FollowObject);
		Assert.True (police.GetComponent<NavAgentMove> ().enabled);
		level.Run (0.8f);
		Assert.False (police.GetComponent<Animator> ().GetBool ("GettingHit"));
	}
}
