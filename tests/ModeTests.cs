/*
 * Exercises the sniper, thief-chase, driving and camera behaviours on scenes built by hand. Each
 * test assembles its GameObjects inside Load, advances the engine with Step, Run or RunUntil, and
 * then checks component state, PlayerPrefs and the recorded ad calls. The builders wire components
 * to one another before the level starts, so the order inside a Load callback matters wherever one
 * component reads another's field.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests : TestBase
{
	[Fact]
	public void Sniper_ZoomAmmoAndTheRunnerReachingTheFlagFailsTheLevel ()
	{
		UIController_Sniper ui = null;
		GameObject runner = null, flag = null;
		Load (() => {
			// The controller gets every panel and widget before the level runs; panels created
			// inactive let the test see when the controller turns them on.
			ui = With<UIController_Sniper> (Make ("UI"), u => {
				var panel = Make ("ObjectivePanel");
				With<TweenColor> (panel);
				u.Objective = With<Text> (Make ("Objective", panel));
				With<AudioSource> (u.Objective.gameObject);
				u.OkBtn = Make ("Ok", panel, "Untagged", false);
				u.ObjectiveText = "Stop the runner.";
				u.CutSceneParent = Make ("CutScene");
				u.ObjectsToEnable = new[] { Make ("Rifle", null, "Untagged", false) };
				u.ScopeZoomSlider = Make ("Zoom", null, "Untagged", false);
				With<Slider> (u.ScopeZoomSlider).maxValue = 10;
				u.Gun = Make ("Gun");
				// Five rounds are loaded with thirty in reserve, so one shot should leave "4/30"
				// in the ammo text.
				With<Gun> (u.Gun, g => { g.AmmoIn = 5; g.Clip = 30; });
				u.FPSInput = Make ("FPS");
				With<FPSInputController> (u.FPSInput).gunHanddle = With<GunHanddle> (u.FPSInput, h => h.gun = u.Gun.GetComponent<Gun> ());
				u.AmmoText = Make ("Ammo");
				With<Text> (u.AmmoText);
				u.InGameUI = Make ("InGame", null, "Untagged", false);
				u.LevelFailedP = Make ("Failed", null, "Untagged", false);
				u.LevelCompleteP = Make ("Complete", null, "Untagged", false);
			});
			runner = Make ("Runner");
			With<Animator> (runner);
			// The runner's target is at x = 10, so once running it should face +x.
			With<SniperEnemyRun> (runner).Target = Make ("Roof").transform;
			runner.GetComponent<SniperEnemyRun> ().Target.position = new Vector3 (10, 0, 0);
			flag = Make ("Flag", null, "Flag");
			With<BoxCollider> (flag);
		}, 2, "Level2");
		// The objective screen holds time at 0 until OK is pressed.
		Assert.True (Engine.RunUntil (() => ui.OkBtn.activeSelf, 5));
		Assert.Equal (0f, Time.timeScale);
		ui.ObjectiveOkBtnPressed (ui.OkBtn);
		// Just over a second after OK the in-game UI is up; four more seconds end the cut scene,
		// enable the rifle and hide the cursor.
		Engine.Run (1.02f);
		Assert.True (ui.InGameUI.activeSelf);
		Engine.Run (4f);
		Assert.True (ui.ObjectsToEnable[0].activeSelf);
		Assert.False (ui.CutSceneParent.activeSelf || Cursor.visible);

		ui.ScopeToggle ();
		// A slider value of 3.7 should end as zoom 3, with the fraction dropped.
		ui.ScopeZoomSlider.GetComponent<Slider> ().value = 3.7f;
		ui.Fire ();
		Engine.Step ();
		var handle = ui.FPSInput.GetComponent<FPSInputController> ().gunHanddle;
		Assert.True (handle.zoomed && ui.ScopeZoomSlider.activeSelf);
		Assert.Equal (3, handle.zoom);
		Assert.Equal ("4/30", ui.AmmoText.GetComponent<Text> ().text);

		Engine.Run (1f);
		Assert.True (runner.GetComponent<Animator> ().GetBool ("Run"));
		Assert.True (Vector3.Distance (runner.transform.forward, new Vector3 (1, 0, 0)) < 0.01f);
		// Reaching the flag makes the runner jump; about a second later the level fails, the game
		// pauses, the scope unzooms, time stops and interstitial 5 is shown.
		runner.SendMessage ("OnTriggerEnter", flag.GetComponent<Collider> ());
		Assert.True (runner.GetComponent<Animator> ().GetBool ("Jump"));
		Engine.Run (1.02f);
		Assert.True (ui.LevelFailedP.activeSelf && UIController_Sniper.isPause);
		Assert.False (handle.zoomed);
		Assert.Equal (0f, Time.timeScale);
		Assert.Contains ("interstitial 5", ConsoliAds.Instance.shown);

		// With level 4 selected, completing stores 5 under the key named after the current game
		// level.
		PlayerPrefs.SetInt ("LevelSelected", 4);
		ui.ShowLevelComplete ();
		Assert.Equal (5, PlayerPrefs.GetInt (GeneratePrisoners.currentGameLevel.ToString ()));
		// An AudioSource is added to the UI object first, and loading the next level puts
		// timeScale back to 1.
		With<AudioSource> (ui.gameObject);
		ui.LoadNextLevel ();
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void ThiefRun_WaypointsWrap_ACaughtThiefFallsOnce ()
	{
		EnemyRunMechAnim thief = null;
		// Each trigger point is tagged with its own name and given a collider, because the thief
		// reacts to the tag of whatever it enters.
		GameObject Point (string tag) { var p = Make (tag, null, tag); With<BoxCollider> (p); return p; }
		Load (() => {
			var go = Make ("Thief");
			With<Animator> (go);
			With<Rigidbody> (go);
			With<AudioSource> (go);
			thief = With<EnemyRunMechAnim> (go, t => {
				t.cam = Make ("CaughtCam", null, "Untagged", false);
				t.waypoints = new[] { Make ("W0").transform, Make ("W1").transform, Make ("W2").transform };
			});
			// Only the first waypoint is moved, to z = 5, so after one step the thief should face
			// +z while walking at speed 5.
			thief.waypoints[0].position = new Vector3 (0, 0, 5);
		}, 2, "Level2");
		Engine.Step ();
		var anim = thief.GetComponent<Animator> ();
		Assert.True (anim.GetBool ("Walking"));
		Assert.Equal (5f, anim.GetFloat ("Speed"));
		Assert.True (Vector3.Distance (thief.transform.forward, new Vector3 (0, 0, 1)) < 0.01f);

		var waypoint = Point ("Waypoint").GetComponent<Collider> ();
		// Each Waypoint trigger advances the index, which wraps after the third point: 0 → 1 → 2 →
		// 0.
		foreach (var expected in new[] { 1, 2, 0 }) {
			thief.SendMessage ("OnTriggerEnter", waypoint);
			Assert.Equal (expected, thief.curretTargetNumber);
		}
		var last = Point ("LastWaypoint").GetComponent<Collider> ();
		// LastWaypoint also advances the index (0 → 1) and then disables its own collider.
		thief.SendMessage ("OnTriggerEnter", last);
		Assert.Equal (1, thief.curretTargetNumber);
		Assert.False (last.enabled);
		thief.SendMessage ("OnTriggerEnter", Point ("EscapePoint").GetComponent<Collider> ());
		Assert.True (thief.escaped);

		// Once caught, the thief falls within 1.9 s: Fall is set, the rigidbody turns kinematic
		// and one sound plays; the caught camera turns on only about 0.2 s later.
		thief.caught = true;
		Engine.Run (1.9f);
		Assert.True (thief.fell && anim.GetBool ("Fall") && thief.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (1, thief.GetComponent<AudioSource> ().playCount);
		Assert.False (thief.cam.activeSelf);
		Engine.Run (0.2f);
		Assert.True (thief.cam.activeSelf);
	}

	[Fact]
	public void Driving_ButtonsSetGearSteeringAndBrakes ()
	{
		UIController ui = null;
		Load (() => {
			With<GameManager> (Make ("GameManager"));
			ui = With<UIController> (Make ("DriveUI"), u => { u.UI_GearHandle = new GameObject ("Handle", typeof (RectTransform)); u.HUDImage = Make ("HUD"); });
		});
		Engine.Step ();
		// After one step the controller has found the GameManager and starts out braking.
		Assert.True (ui.GM && ui.isBraking);
		ui.Gear_Drive ();
		// Each gear button sets the acceleration sign and moves the handle: Drive to y 48.7,
		// Reverse to y -64.3, Neutral to (24.8, -7.5).
		Assert.Equal ((1f, 48.7f), (ui.isAccelerate, ui.UI_GearHandle.GetComponent<RectTransform> ().localPosition.y));
		ui.Gear_Reverse ();
		Assert.Equal ((-1f, -64.3f), (ui.isAccelerate, ui.UI_GearHandle.GetComponent<RectTransform> ().localPosition.y));
		ui.Gear_N ();
		Assert.Equal ((0f, -7.5f, 24.8f), (ui.isAccelerate, ui.UI_GearHandle.transform.localPosition.y, ui.UI_GearHandle.transform.localPosition.x));
		ui.SteerLeft ();
		// Steering left gives -0.67, not -1.
		Assert.Equal (-0.67f, ui.SteerValue);
		ui.HitGasDown ();
		Assert.Equal ((1f, false), (ui.gearNo, ui.isBraking));
		ui.ReverseBtnPressed ();
		Assert.Equal ((-1f, true), (ui.gearNo, ui.isReverse));
		// Braking puts the gear back to 0.
		ui.isBrake (true);
		Assert.Equal ((0f, true), (ui.gearNo, ui.isBraking));
		ui.ChangeCamera ();
		// Changing the camera moves to position 1 and hides the HUD.
		Assert.Equal ((1, false), (ui.CamPos, ui.HUDImage.activeSelf));
	}

	[Fact]
	public void Cameras_FollowBehindTheTargetAndOrbitTheCentre ()
	{
		SmoothFollow follow = null;
		CFX_Demo_RotateCamera orbit = null;
		Load (() => {
			var target = Make ("Car");
			// With the target turned to a yaw of 90, "behind" lies along -x.
			target.transform.eulerAngles = new Vector3 (0, 90, 0);
			follow = With<SmoothFollow> (Make ("FollowCam"), f => f.target = target.transform);
			orbit = With<CFX_Demo_RotateCamera> (Make ("DemoCam"), o => o.rotationCenter = target.transform);
			orbit.transform.position = new Vector3 (0, 0, -10);
		});
		Engine.Run (10);
		var cam = follow.transform;
		// After 10 s the follow camera settles 10 behind and 5 above the target, at (-10, 5, 0),
		// pitched 24 degrees and turned to the target's yaw of 90.
		Assert.True (Vector3.Distance (cam.position, new Vector3 (-10, 5, 0)) < 0.05f);
		Assert.Equal (24f, cam.localEulerAngles.x, 2);
		Assert.Equal (90f, cam.localEulerAngles.y, 1);

		// 30 degrees a second for 10 s turns the demo camera 300 degrees about the centre.
		Assert.True (Vector3.Distance (orbit.transform.position, new Vector3 (8.66f, 0, -5)) < 0.05f);
		// The demo camera must hold still for a second while the static rotating flag is off; the
		// flag is set back at once because it is static and would otherwise stay false.
		CFX_Demo_RotateCamera.rotating = false;
		Engine.Run (1);
		CFX_Demo_RotateCamera.rotating = true;
		Assert.True (Vector3.Distance (orbit.transform.position, new Vector3 (8.66f, 0, -5)) < 0.05f);
	}
}
