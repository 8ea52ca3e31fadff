/*
 * Covers the level's UI flow and script timing: the pause, resume, restart and next buttons, the
 * fail and success panels, the objective typing screen, the countdown timer and the opening cut
 * scene. Each test builds a level with Play or MeleeLevel.Build, calls UIManager methods directly,
 * then checks Time.timeScale, which panels are active, PlayerPrefs progress,
 * Application.levelsLoaded and the ads recorded in ConsoliAds.Instance.shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests : TestBase
{
	[Fact]
	public void LevelUI_PauseResumeRestartAndNext ()
	{
		PlayerPrefs.SetInt ("Sound", 1);
		var level = Play (2, "Guard");
		var tap = GameObject.Find ("BtnTap").GetComponent<AudioSource> ();
		Assert.True (level.GameplayUI.activeSelf);

		level.UIManager.PauseBtnPressed ();
		Assert.Equal (0f, Time.timeScale);
		Assert.True (level.PausePanel.activeSelf);
		Assert.False (level.GameplayUI.activeSelf);
		Assert.Contains ("interstitial 3", ConsoliAds.Instance.shown);
		level.UIManager.ResumeBtnPressed ();
		Assert.Equal (1f, Time.timeScale);
		Assert.False (level.PausePanel.activeSelf);
		Assert.True (level.GameplayUI.activeSelf);
		Assert.Equal (3, tap.playCount);

		level.UIManager.PauseBtnPressed ();
		// Restarting from the paused state must put timeScale back to 1 and reload level 2, which
		// destroys the current player.
		level.UIManager.RestartBtnPressed ();
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (new[] { "2" }, Application.levelsLoaded);
		Assert.False (level.Player);

		level = Play (2, "Guard");
		// backFromGame is static, so it is cleared first to show that Next sets it; Next then
		// loads level 0.
		MainMenu.backFromGame = false;
		level.UIManager.NextBtnPressed ();
		Assert.True (MainMenu.backFromGame);
		Assert.Equal (new[] { "2", "0" }, Application.levelsLoaded);
		Assert.Contains ("interstitial 1", ConsoliAds.Instance.shown);
	}

	[Fact]
	public void LevelUI_FailShowsItsPanelThenAnAd_SuccessNeverLowersProgress ()
	{
		var level = Play (2, "Guard");
		level.UIManager.ShowLevelFail ();
		Assert.True (level.FailPanel.activeSelf);
		Assert.False (level.GameplayUI.activeSelf);
		Assert.DoesNotContain ("interstitial 5", ConsoliAds.Instance.shown);
		// The fail interstitial is not shown at once but within 0.12 s of run time.
		level.Run (0.12f);
		Assert.Contains ("interstitial 5", ConsoliAds.Instance.shown);

		// Progress saved as 5 stays 5 when level 2 succeeds, so success never lowers Medium.
		PlayerPrefs.SetInt ("Medium", 5);
		level.UIManager.ShowLevelSuccess ();
		Assert.True (level.SuccessPanel.activeSelf);
		Assert.Equal (5, PlayerPrefs.GetInt ("Medium"));
	}

	[Fact]
	public void Objective_TypesOutWhileTimeIsStopped_ThenOkStartsPlay ()
	{
		var level = MeleeLevel.Build (2, "Guard");
		var objective = level.ScriptManager.Objective;
		// The text types out while timeScale is 0, and with the stub's Time that leaves deltaTime
		// at 0, so the typing must run on unscaled time; after 0.2 s, 2 to 10 characters are
		// expected.
		level.Run (0.2f);
		Assert.Equal (0f, Time.timeScale);
		Assert.InRange (objective.text.Length, 2, 10);
		// In xUnit the first argument is the expected start, so the full objective text must begin
		// with what has been typed so far.
		Assert.StartsWith (objective.text, level.ScriptManager.ObjectiveTexts);
		Assert.False (level.OkBtn.activeSelf);
		Assert.True (objective.GetComponent<AudioSource> ().isPlaying);
		Assert.Equal ("LEVEL 2", level.ScriptManager.title.text);

		Assert.True (level.RunUntil (() => level.OkBtn.activeSelf, 5));
		Assert.Equal (level.ScriptManager.ObjectiveTexts, objective.text);
		Assert.False (objective.GetComponent<AudioSource> ().isPlaying);
		Assert.Equal (1, level.Generator.TotalPositions);

		level.UIManager.ObjectiveOkBtnPressed (level.OkBtn);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (objective.gameObject.activeSelf);
		// About a second after OK, gameplay UI replaces the objective panel and TotalPositions
		// drops from 1 to 0.
		level.Run (1.02f);
		Assert.True (level.GameplayUI.activeSelf);
		Assert.False (level.ObjectivePanel.activeSelf);
		Assert.Equal (0, level.Generator.TotalPositions);
	}

	[Fact]
	public void Timer_CountsDownAndFailsTheLevelAt0000 ()
	{
		var level = Play (2, "Guard");
		level.Player.transform.position = new Vector3 (100, 0, 0);
		// 62.5 s shows as 01:02, so the display drops the fraction; the level fails when the
		// display reaches 00:00 while the clock still holds just under 1 s, and the timer turns
		// itself off.
		level.ScriptManager.Level_clockTime = 62.5f;
		level.ScriptManager.allowTimer = true;
		level.Step ();
		Assert.Equal ("01:02", level.Timer.text);
		Assert.True (level.RunUntil (() => level.FailPanel.activeSelf, 70));
		Assert.Equal ("00:00", level.Timer.text);
		Assert.InRange (level.ScriptManager.Level_clockTime, 0.9f, 1f);
		Assert.False (level.ScriptManager.allowTimer);
	}

	[Fact]
	public void StartCutScene_PlaysAfterOkThenEnablesItsObjects_Level7SetsTheLight ()
	{
		GameObject cutScene = null, reveal = null;
		// The callback gets the level while it is being built and wires in a cut scene with an
		// Intro child, a Door whose animator starts disabled, and a hidden Reveal object to enable
		// afterwards.
		var level = MeleeLevel.Build (7, l => {
			cutScene = MeleeLevel.Make ("CutScene");
			MeleeLevel.Make ("Intro", cutScene);
			MeleeLevel.With<Animator> (MeleeLevel.Make ("Door", cutScene)).enabled = false;
			reveal = MeleeLevel.Make ("Reveal", null, "Untagged", false);
			l.ScriptManager.isCutSceneOnStart = true;
			l.ScriptManager.CutSceneParent = cutScene;
			l.ScriptManager.ObjectsToEnable = new[] { reveal };
		}, "Guard");
		level.RunUntil (() => level.OkBtn.activeSelf, 30);
		level.UIManager.ObjectiveOkBtnPressed (level.OkBtn);
		// About 2 s after OK the Intro is hidden and the Door animator is on, with gameplay UI
		// still hidden.
		level.Run (2.1f);
		Assert.False (cutScene.transform.GetChild (0).gameObject.activeSelf);
		Assert.True (cutScene.transform.GetChild (1).GetComponent<Animator> ().enabled);
		Assert.False (level.GameplayUI.activeSelf);
		level.Run (1);
		// Level 7 is expected to set the ambient light's red channel to 0x27 / 255, checked to
		// four places.
		Assert.Equal (0x27 / 255f, RenderSettings.ambientLight.r, 4);
		// When the scene ends, the listed objects are enabled and the cut scene parent is hidden.
		level.Run (5);
		Assert.True (reveal.activeSelf);
		Assert.False (cutScene.activeSelf);
		Assert.False (level.GameplayUI.activeSelf);
	}
}
