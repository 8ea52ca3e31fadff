/*
 * Drives level-specific scripts on built levels: patrol routes and roaming, the level end point
 * with its car and chair variants, the bus stage, cell doors and the fail camera, the scripted
 * fights of levels 3 and 4, the ATM heist and coin pickups. Tests set scripts off by sending
 * OnTriggerEnter or OnTriggerExit with a collider, then advance time with Run or Step. They check
 * object activity, Rigidbody constraints, Animator bools, PlayerPrefs values and Time.timeScale,
 * often at both sides of a delay to pin its length.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelScriptTests : TestBase
{
	[Fact]
	public void Patrol_PointsOneToFiveLoop_RoamerStopsToFightThePlayer ()
	{
		var level = Play (2, "Guard", "Male1");
		level.Player.transform.position = new Vector3 (100, 0, 0);
		var walker = level.Enemies[0];
		walker.name = "Prisoner123";
		var route = Make ("Route");
		// Creates five route points named 1 to 5, each pointing its ChangeDestination at the
		// walker; after one step the walker heads for point 1.
		for (int i = 1; i <= 5; i++) With<ChangeDestination> (Make (i.ToString (), route), c => c.PrisonerWalking = walker);
		level.Step ();
		var mover = walker.GetComponent<NavAgentMove> ();
		Assert.Equal ("1", mover.FollowObject.name);
		// Reaching a point sends the walker to the next number, and point 5 wraps back to 1.
		foreach (var (point, next) in new[] { ("1", "2"), ("4", "5"), ("5", "1") }) {
			route.transform.FindChild (point).SendMessage ("OnTriggerEnter", walker.GetComponent<Collider> ());
			Assert.Equal (next, mover.FollowObject.name);
		}
		// A different enemy entering point 3 leaves the walker's target at 1.
		route.transform.FindChild ("3").SendMessage ("OnTriggerEnter", level.Enemies[1].GetComponent<Collider> ());
		Assert.Equal ("1", mover.FollowObject.name);

		var roamer = level.Enemies[1];
		// Waypoint A stays at the origin and B is moved to z 10; the roamer is expected near A
		// after 3 s and near B after 10 s in total.
		var roam = With<MoveToWaypoints> (roamer, m => m.waypoints = new[] { Make ("A").transform, Make ("B").transform });
		roam.waypoints[1].position = new Vector3 (0, 0, 10);
		level.Run (3);
		Assert.True (roamer.GetComponent<Animator> ().GetBool ("Walking"));
		Assert.True (Vector3.Distance (roamer.transform.position, Vector3.zero) < 1f);
		level.Run (7);
		Assert.True (Vector3.Distance (roamer.transform.position, roam.waypoints[1].position) < 1.5f);
		level.Player.transform.position = new Vector3 (0, 0, 5);
		var zone = roamer.transform.FindChild ("Zone");
		// With isRoaming set, the player entering the zone is expected to stop the roamer where it
		// stands, freeze its body and start the fight, with both roaming and NavAgentMove turned
		// off.
		zone.GetComponent<EnableMovementPrisoner> ().isRoaming = true;
		var at = roamer.transform.position;
		zone.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		level.Run (1);
		Assert.False (roam.enabled);
		Assert.Equal (at, roamer.transform.position);
		Assert.Equal (RigidbodyConstraints.FreezeAll, roamer.GetComponent<Rigidbody> ().constraints);
		Assert.True (roamer.GetComponent<Animator> ().GetBool ("StartFight"));
		Assert.False (roamer.GetComponent<NavAgentMove> ().enabled);
	}

	/// <summary>
	/// Builds the end point at x 10 under a Stage, with a Marker child, a trigger collider, a
	/// minimap item and an EndPoint whose fade, car things and car UI start hidden. dontComplete
	/// goes to EndPoint.DontComplete. It also places ChairPos beside the goal, adds a GameManager
	/// pointing at the goal and an arrow under the player, and steps once so they all start.
	/// </summary>
	GameObject Goal (MeleeLevel level, bool dontComplete = false)
	{
		var stage = Make ("Stage");
		var goal = Make ("EndPoint", stage);
		goal.transform.position = new Vector3 (10, 0, 0);
		Make ("Marker", goal);
		With<BoxCollider> (goal).isTrigger = true;
		With<bl_MiniMapItem> (goal);
		With<EndPoint> (goal, e => {
			e.DontComplete = dontComplete;
			e.FadeObj = Make ("Fade", null, "Untagged", false);
			With<TweenColor> (e.FadeObj);
			e.CarThings = Make ("CarThings", null, "Untagged", false);
			e.CarUI = Make ("CarUI", null, "Untagged", false);
			e.InGameUI = level.GameplayUI;
		});
		With<AudioSource> (Make ("ChairPos", stage)).transform.position = new Vector3 (12, 0, 3);
		With<GameManager> (Make ("GameManager"), g => g.EndPoint = goal);
		With<ArrowLookAt> (Make ("arrow", level.Player));
		level.Step ();
		return goal;
	}

	[Fact]
	public void LevelGoal_ArrowPointsToIt_ReachingItSavesProgressAndShowsSuccess ()
	{
		var level = Play (3, "Guard");
		var goal = Goal (level);
		level.Step ();
		var arrow = level.Player.transform.FindChild ("arrow");
		// The goal sits at x 10, so the arrow's forward should be close to (1, 0, 0).
		Assert.True (Vector3.Distance (arrow.forward, new Vector3 (1, 0, 0)) < 0.01f);

		goal.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		// Finishing level 3 saves Medium as 4, one past the level played.
		Assert.Equal (4, PlayerPrefs.GetInt ("Medium"));
		Assert.False (arrow.gameObject.activeSelf);
		Assert.False (level.Player.GetComponent<Animator> ().enabled);
		Assert.Equal (RigidbodyConstraints.FreezeAll, level.Player.GetComponent<Rigidbody> ().constraints);
		Assert.True (level.Player.transform.FindChild ("EndCam").GetComponent<Camera> ().enabled);
		// Main Camera is expected to be gone, with the player's EndCam camera and SmoothFollow
		// taking over.
		Assert.False (GameObject.Find ("Main Camera"));
		Assert.True (level.Player.transform.FindChild ("EndCam").GetComponent<SmoothFollow> ().enabled);
		Assert.Equal (1, level.Audios.transform.FindChild ("LevelSuccessSound").GetComponent<AudioSource> ().playCount);
		Assert.True (level.SuccessPanel.activeSelf);
	}

	[Fact]
	public void LevelGoal_Levels4And10SwapToTheCar_Level5PlaysTheChairScene ()
	{
		var level = Play (4, "Guard");
		// With DontComplete on, level 4 swaps to the car: fade, car UI and car things show, while
		// the player, goal, gameplay UI and main camera go away and success stays hidden.
		var goal = Goal (level, true);
		var icon = goal.GetComponent<bl_MiniMapItem> ().icon;
		var end = goal.GetComponent<EndPoint> ();
		goal.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.True (end.FadeObj.activeSelf && end.CarUI.activeSelf && end.CarThings.activeSelf);
		Assert.False (level.Player.activeSelf || goal.activeSelf || level.GameplayUI.activeSelf || Camera.main);
		level.Step ();
		// The goal's minimap icon is destroyed by the next step.
		Assert.False (icon);
		Assert.False (level.SuccessPanel.activeSelf);

		// Level 5 instead hides the marker, moves the player to ChairPos with Typing set, and
		// shows success between 3.9 and 4.1 s later, saving Medium as 6.
		level = Play (5, "Guard");
		goal = Goal (level, true);
		end = goal.GetComponent<EndPoint> ();
		goal.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.False (goal.transform.GetChild (0).gameObject.activeSelf || level.GameplayUI.activeSelf);
		Assert.Equal (new Vector3 (12, 0, 3).ToString (), level.Player.transform.position.ToString ());
		Assert.True (level.Player.GetComponent<Animator> ().GetBool ("Typing"));
		level.Run (3.9f);
		Assert.False (level.SuccessPanel.activeSelf);
		level.Run (0.2f);
		Assert.True (level.SuccessPanel.activeSelf);
		Assert.Equal (6, PlayerPrefs.GetInt ("Medium"));
		// The fade's TweenColor is expected to have started, its factor above zero.
		Assert.True (end.FadeObj.GetComponent<TweenColor> ().factor > 0);
	}

	[Fact]
	public void BusStage_PlayerBoardsThenTheBusDrivesToTheFlag ()
	{
		var level = Play (2, "Guard");
		var stop = Make ("BusStop");
		Make ("Marker", stop);
		var trigger = Make ("Trigger", stop);
		With<BoxCollider> (trigger);
		var bus = Make ("Bus");
		// The bus starts frozen; boarding is expected to unfreeze it about 1.2 s later, and
		// reaching the flag freezes it again.
		With<Rigidbody> (bus).constraints = RigidbodyConstraints.FreezeAll;
		Make ("Driver", bus, "Untagged", false);
		var flag = Make ("Flag", bus, "Flag");
		With<BoxCollider> (flag);
		Make ("Smoke", flag, "Untagged", false);
		var joystick = Make ("Joystick Left");
		var map = With<bl_MiniMap> (Make ("MiniMap"));
		var stage = With<EndPointTrigger> (trigger, t => {
			t.PlayerObject = Make ("PlayerRig"); t.PlayerUI = level.GameplayUI; t.Bus = bus; t.myMap = map;
			t.BusObject = Make ("BusStage", null, "Untagged", false);
			Make ("Camera", t.BusObject);
			t.BusUI = Make ("BusUI", null, "Untagged", false);
			t.FadeObj = Make ("Fade", null, "Untagged", false);
			t.NextEndPoint = Make ("NextEndPoint", null, "Untagged", false);
		});
		level.Step ();

		// The player entering the stop trigger swaps to the bus stage: the next end point, bus
		// stage and fade show, the minimap follows the bus, and the player, player rig, gameplay
		// UI, stop collider and marker go away.
		trigger.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.True (stage.NextEndPoint.activeSelf && stage.BusObject.activeSelf && stage.FadeObj.activeSelf);
		Assert.Same (bus, map.m_Target);
		Assert.False (level.Player.activeSelf || stage.PlayerObject.activeSelf || level.GameplayUI.activeSelf);
		Assert.False (trigger.GetComponent<Collider> ().enabled || stop.transform.GetChild (0).gameObject.activeSelf);
		// The bus UI and driver appear between 1.1 and 1.22 s after boarding, and Joystick Left is
		// hidden by then.
		level.Run (1.1f);
		Assert.False (stage.BusUI.activeSelf);
		level.Run (0.12f);
		Assert.Equal (RigidbodyConstraints.None, bus.GetComponent<Rigidbody> ().constraints);
		Assert.True (bus.transform.GetChild (0).gameObject.activeSelf && stage.BusUI.activeSelf);
		Assert.False (joystick.activeSelf);

		// The same trigger receiving the flag's collider ends the ride: the bus camera and UI
		// hide, the smoke shows and the bus freezes.
		trigger.SendMessage ("OnTriggerEnter", flag.GetComponent<Collider> ());
		Assert.False (stage.BusObject.transform.FindChild ("Camera").gameObject.activeSelf || stage.BusUI.activeSelf);
		Assert.True (flag.transform.GetChild (0).gameObject.activeSelf);
		Assert.Equal (RigidbodyConstraints.FreezeAll, bus.GetComponent<Rigidbody> ().constraints);
		// Success shows within about 2.5 s, and timeScale is left at 0.4.
		level.Run (2.52f);
		Assert.True (level.SuccessPanel.activeSelf);
		Assert.Equal (0.4f, Time.timeScale);
	}

	[Fact]
	public void CamLevelFail_AndCellDoors_OpenCloseAndFreeTheGangsterOnLevel8 ()
	{
		var level = Play (8, "Guard");
		var gangster = level.Enemies[0];
		gangster.name = "Gangster";
		level.Player.transform.position = new Vector3 (100, 0, 0);
		// Both doors carry the CellDoor tag and an Animation; the first door's clip is given a 2 s
		// length so the rewind can be checked against it.
		var doors = new[] { Make ("CellDoor", null, "CellDoor"), Make ("CellDoor2", null, "CellDoor") }.Select (d => With<Animation> (d)).ToArray ();
		doors[0]["New AnimationCellDoor"].length = 2f;
		var cell = With<EnterIntoCell> (Make ("Cell"));
		var cam = With<CamLevelFail> (Make ("FailCam"), c => c.FailRedImage = Make ("Red", null, "Untagged", false));
		level.Step ();

		// Entering the cell plays each door once and frees the gangster between 2.9 and 3.02 s
		// later, following the player.
		cell.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.All (doors, d => Assert.Equal (1, d.playCount));
		level.Run (2.9f);
		Assert.False (gangster.GetComponent<NavAgentMove> ().enabled);
		level.Run (0.12f);
		Assert.True (gangster.GetComponent<NavAgentMove> ().enabled);
		Assert.Same (level.Player, gangster.GetComponent<NavAgentMove> ().FollowObject);
		// Leaving plays the door clip backwards, at speed -1 from its end at time 2, as a second
		// play; entering again sets the speed back to 1.
		cell.SendMessage ("OnTriggerExit", level.Player.GetComponent<Collider> ());
		Assert.Equal ((-1f, 2f, 2), (doors[0]["New AnimationCellDoor"].speed, doors[0]["New AnimationCellDoor"].time, doors[0].playCount));
		cell.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.Equal (1f, doors[0]["New AnimationCellDoor"].speed);

		// The fail camera shows the red image and kills the player at once; the fail panel follows
		// between 2.9 and 3.02 s later.
		cam.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.True (cam.FailRedImage.activeSelf && level.Player.GetComponent<HealthScript> ().isDead);
		level.Run (2.9f);
		Assert.False (level.FailPanel.activeSelf);
		level.Run (0.12f);
		Assert.True (level.FailPanel.activeSelf);
	}

	[Fact]
	public void Level3_TheDumbbellThrowInSlowMotionThenTheFight ()
	{
		var level = Play (3, "Guard");
		var enemy = level.Enemies[0];
		// Added disabled; it is still expected off once the fight starts.
		With<RandomIdleAnim> (enemy).enabled = false;
		var man = Make ("Man", null, "Man");
		With<Animator> (man);
		With<PlayRandomAnims> (man);
		var thrower = Make ("Thrower");
		thrower.transform.position = new Vector3 (0, 0, 5);
		var dumbbell = Make ("Dumbbell", thrower);
		// The dumbbell stays a kinematic child of the thrower at z 5 until it is thrown.
		With<Rigidbody> (dumbbell).isKinematic = true;
		var script = With<Level3GamePlay> (Make ("Level3"), l => { l.DumbellInHand = dumbbell; l.MoveBtn = Make ("MoveBtn", null, "Untagged", false); });
		// Timeline in total time: the move button shows by about 8 s; by about 9 s the dumbbell is
		// released toward -z faster than 25 with timeScale at 0.4; by about 10.2 s the button
		// hides and normal time returns; by about 11.7 s the enemy fights and the Man's
		// PlayRandomAnims is gone; by about 13.2 s the Man cheers.
		level.Run (8.02f);
		Assert.True (script.MoveBtn.activeSelf);
		level.Run (1f);
		Assert.Null (dumbbell.transform.parent);
		Assert.False (dumbbell.GetComponent<Rigidbody> ().isKinematic);
		Assert.True (dumbbell.GetComponent<Rigidbody> ().velocity.z < -25f);
		Assert.Equal (0.4f, Time.timeScale);
		level.Run (1.14f);
		Assert.False (script.MoveBtn.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		level.Run (1.5f);
		Assert.True (enemy.GetComponent<NavAgentMove> ().enabled && enemy.GetComponent<AIEnemyHit> ().enabled);
		Assert.False (enemy.GetComponent<RandomIdleAnim> ().enabled);
		Assert.True (enemy.GetComponent<Animator> ().GetBool ("StartFight"));
		Assert.True (enemy.transform.GetChild (0).gameObject.activeSelf);
		Assert.False (man.GetComponent<PlayRandomAnims> ());
		level.Run (1.5f);
		Assert.True (man.GetComponent<Animator> ().GetBool ("Cheer"));
	}

	[Fact]
	public void Level4_TheManHitFailsTheLevel_ThePlayersStrikeWinsIt ()
	{
		var level = Play (2, "Guard");
		// Local factory for a boss with an Animator, a collider and Level4GamePlay, whose Enemy is
		// the player and whose BloodParticles is a fresh object.
		Level4GamePlay Boss (string name)
		{
			var go = Make (name);
			With<Animator> (go);
			With<BoxCollider> (go);
			return With<Level4GamePlay> (go, l => { l.Enemy = level.Player.transform; l.BloodParticles = Make (name + "Blood").transform; });
		}
		var first = Boss ("Boss");
		first.transform.position = new Vector3 (0, 0, 5);
		level.Step ();
		// After one step the boss at z 5 has turned toward the player, so its forward is about (0,
		// 0, -1).
		Assert.True (Vector3.Distance (first.transform.forward, new Vector3 (0, 0, -1)) < 0.01f);
		var man = Make ("Man", null, "Man");
		With<Animator> (man);
		// The Man's collider entering the boss sets Hit and disables the boss collider; within
		// about 2.5 s the Man dies and the level fails.
		first.SendMessage ("OnTriggerEnter", With<BoxCollider> (man));
		Assert.True (first.GetComponent<Animator> ().GetBool ("Hit"));
		Assert.False (first.GetComponent<Collider> ().enabled);
		level.Run (2.52f);
		Assert.True (man.GetComponent<Animator> ().GetBool ("PersonDead"));
		Assert.True (level.FailPanel.activeSelf);

		var second = Boss ("Boss2");
		level.Step ();
		// isHitting is forced on with the script disabled, and the first hand's collider is then
		// sent as the player's strike.
		level.Player.GetComponent<IsHittingScript> ().enabled = false;
		level.Player.GetComponent<IsHittingScript> ().isHitting = true;
		second.SendMessage ("OnTriggerEnter", level.PlayerHands[0].GetComponent<Collider> ());
		// The struck boss dies with timeScale at 0.5; success shows only about 2 s later.
		level.Run (0.52f);
		Assert.True (second.GetComponent<Animator> ().GetBool ("Dead"));
		Assert.Equal (0.5f, Time.timeScale);
		Assert.False (level.SuccessPanel.activeSelf);
		level.Run (2.02f);
		Assert.True (level.SuccessPanel.activeSelf);
	}

	[Fact]
	public void AtmHeist_FourStrikesBreakAMachine_TheThirdFreesTheEnemies_MoneyPaysAndWins ()
	{
		var level = Play (6, "Guard");
		// Each broken machine is expected to leave one Cash drop, which comes loose from its
		// parent when picked up.
		var money = Make ("MoneyBundle", level.Prefabs);
		var cash = Make ("Cash", money);
		With<CollectMoney> (cash);
		With<bl_MiniMapItem> (cash);
		var enemies = Make ("Enemies", null, "Untagged", false);
		var remaining = Make ("Remaining");
		var map = Make ("MiniMap", null, "Untagged", false);
		var atms = Enumerable.Range (0, 3).Select (i => {
			var atm = Make ("ATM" + i);
			With<BoxCollider> (atm);
			With<bl_MiniMapItem> (atm).enabled = false;
			return With<AtmMachineHits> (atm, a => {
				a.particle = Make ("Spark", level.Prefabs); a.AtmMoney = money; a.remainingUI = remaining; a.enemiesParent = enemies; a.MiniMap = map;
			});
		}).ToArray ();
		// The remaining-count UI starts hidden; the machines' minimap icons appear about a second
		// after the minimap is turned on.
		level.Step ();
		Assert.False (remaining.activeSelf);
		map.SetActive (true);
		level.Run (1.02f);
		Assert.All (atms, a => Assert.True (a.GetComponent<bl_MiniMapItem> ().icon));

		var bat = level.Player.GetComponent<ActiveWeapon> ().BatWeapon.GetComponent<Collider> ();
		var anim = level.Player.GetComponent<Animator> ();
		// Sent before Attack1 is set, so it must not count as a hit.
		atms[0].SendMessage ("OnTriggerEnter", bat);
		anim.SetBool ("Attack1", true);
		foreach (var atm in atms) {
			var icon = atm.GetComponent<bl_MiniMapItem> ().icon;
			for (int hit = 0; hit < 4; hit++) {
				atm.SendMessage ("OnTriggerEnter", bat);
				atm.SendMessage ("OnTriggerEnter", bat);
				level.Run (0.82f);
			}
			Assert.False (atm.gameObject.activeSelf || icon);
		}
		// 12 sparks = 3 machines × 4 counted hits, so neither the early strike nor the second
		// message of each pair counted.
		Assert.Equal (12, GameObject.FindGameObjectsWithTag ("Untagged").Count (g => g.name == "Spark(Clone)"));
		// MachinesDone is static and counts all three; after the third, the enemies parent and the
		// remaining UI are expected active.
		Assert.Equal (3, AtmMachineHits.MachinesDone);
		Assert.True (enemies.activeSelf && remaining.activeSelf);

		var drops = GameObject.FindGameObjectsWithTag ("Untagged").Where (g => g.name == "Cash").ToArray ();
		Assert.Equal (3, drops.Length);
		// The static prisoner count is set before the pickups; success stays off before each
		// pickup and turns on after the last one.
		HealthScript.prisonerDeathCount = 4;
		foreach (var drop in drops) {
			Assert.False (level.SuccessPanel.activeSelf);
			drop.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
			level.Step ();
			Assert.False (drop.transform.parent);
		}
		// Three pickups give 300 coins, 100 each.
		Assert.Equal (300, PlayerPrefs.GetInt ("Coins"));
		Assert.True (level.SuccessPanel.activeSelf);
	}

	[Fact]
	public void Coins_APickupElsewherePays25AndTheLabelFollows ()
	{
		var level = Play (2, "Guard");
		var label = With<Text> (Make ("Coins"));
		With<CoinsText> (label.gameObject);
		var coin = Make ("Coin");
		var item = With<bl_MiniMapItem> (coin);
		With<CollectMoney> (coin);
		level.Step ();
		var icon = item.icon;
		// A pickup by an enemy pays nothing; the player's pickup pays 25, updates the label on the
		// next step and destroys the coin and its minimap icon.
		coin.SendMessage ("OnTriggerEnter", level.Enemies[0].GetComponent<Collider> ());
		Assert.Equal (0, PlayerPrefs.GetInt ("Coins"));
		coin.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		level.Step ();
		Assert.Equal ("25", label.text);
		Assert.False (coin || icon);
	}
}
