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
		for (int i = 1; i <= 5; i++) With<ChangeDestination> (Make (i.ToString (), route), c => c.PrisonerWalking = walker);
		level.Step ();
		var mover = walker.GetComponent<NavAgentMove> ();
		Assert.Equal ("1", mover.FollowObject.name);
		foreach (var (point, next) in new[] { ("1", "2"), ("4", "5"), ("5", "1") }) {
			route.transform.FindChild (point).SendMessage ("OnTriggerEnter", walker.GetComponent<Collider> ());
			Assert.Equal (next, mover.FollowObject.name);
		}
		route.transform.FindChild ("3").SendMessage ("OnTriggerEnter", level.Enemies[1].GetComponent<Collider> ());
		Assert.Equal ("1", mover.FollowObject.name);

		var roamer = level.Enemies[1];
		var roam = With<MoveToWaypoints> (roamer, m => m.waypoints = new[] { Make ("A").transform, Make ("B").transform });
		roam.waypoints[1].position = new Vector3 (0, 0, 10);
		level.Run (3);
		Assert.True (roamer.GetComponent<Animator> ().GetBool ("Walking"));
		Assert.True (Vector3.Distance (roamer.transform.position, Vector3.zero) < 1f);
		level.Run (7);
		Assert.True (Vector3.Distance (roamer.transform.position, roam.waypoints[1].position) < 1.5f);
		level.Player.transform.position = new Vector3 (0, 0, 5);
		var zone = roamer.transform.FindChild ("Zone");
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
		Assert.True (Vector3.Distance (arrow.forward, new Vector3 (1, 0, 0)) < 0.01f);

		goal.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.Equal (4, PlayerPrefs.GetInt ("Medium"));
		Assert.False (arrow.gameObject.activeSelf);
		Assert.False (level.Player.GetComponent<Animator> ().enabled);
		Assert.Equal (RigidbodyConstraints.FreezeAll, level.Player.GetComponent<Rigidbody> ().constraints);
		Assert.True (level.Player.transform.FindChild ("EndCam").GetComponent<Camera> ().enabled);
		Assert.False (GameObject.Find ("Main Camera"));
		Assert.True (level.Player.transform.FindChild ("EndCam").GetComponent<SmoothFollow> ().enabled);
		Assert.Equal (1, level.Audios.transform.FindChild ("LevelSuccessSound").GetComponent<AudioSource> ().playCount);
		Assert.True (level.SuccessPanel.activeSelf);
	}

	[Fact]
	public void LevelGoal_Levels4And10SwapToTheCar_Level5PlaysTheChairScene ()
	{
		var level = Play (4, "Guard");
		var goal = Goal (level, true);
		var icon = goal.GetComponent<bl_MiniMapItem> ().icon;
		var end = goal.GetComponent<EndPoint> ();
		goal.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.True (end.FadeObj.activeSelf && end.CarUI.activeSelf && end.CarThings.activeSelf);
		Assert.False (level.Player.activeSelf || goal.activeSelf || level.GameplayUI.activeSelf || Camera.main);
		level.Step ();
		Assert.False (icon);
		Assert.False (level.SuccessPanel.activeSelf);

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

		trigger.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
		Assert.True (stage.NextEndPoint.activeSelf && stage.BusObject.activeSelf && stage.FadeObj.activeSelf);
		Assert.Same (bus, map.m_Target);
		Assert.False (level.Player.activeSelf || stage.PlayerObject.activeSelf || level.GameplayUI.activeSelf);
		Assert.False (trigger.GetComponent<Collider> ().enabled || stop.transform.GetChild (0).gameObject.activeSelf);
		level.Run (1.1f);
		Assert.False (stage.BusUI.activeSelf);
		level.Run (0.12f);
		Assert.Equal (RigidbodyConstraints.None, bus.GetComponent<Rigidbody> ().constraints);
		Assert.True (bus.transform.GetChild (0).gameObject.activeSelf && stage.BusUI.activeSelf);
		Assert.False (joystick.activeSelf);

		trigger.SendMessage ("OnTriggerEnter", flag.GetComponent<Collider> ());
		Assert.False (stage.BusObject.transform.FindChild ("Camera").gameObject.activeSelf || stage.BusUI.activeSelf);
		Assert.True (flag.transform.GetChild (0).gameObject.activeSelf);
		Assert.Equal (RigidbodyConstraints.FreezeAll, bus.GetComponent<Rigidbody> ().constraints);
		level.Run (2.52f);
		Assert.True (level.SuccessPanel.activeSelf);
		Assert.Equal (0.4f, Time.timeScale);
	}
}
