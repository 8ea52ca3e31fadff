/*
 * Runs the sniper level's screens. On load it freezes time, types the objective text out in real
 * time and starts a cut-scene coroutine that sets time scale back to 1 at its end. Each frame it
 * hides the cursor, feeds the scope slider into the gun's zoom and shows ammo as loaded/clip.
 * Button handlers pause, resume, restart or leave the level. The complete and failed paths clear
 * gameui, close the scope if it is open, freeze time and request an interstitial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIController_Sniper : MonoBehaviour
{

	public GameObject Canvas;

	public GameObject BasicInput;

	public GameObject DriveMobUI;

	public GameObject ScopeZoomSlider;

	public GameObject ScopeTexture;

	public GameObject FPSInput;

	public GameObject InGameUI;

	public GameObject PauseUI;

	public GameObject LevelCompleteP;

	public GameObject LevelFailedP;

	/// <summary>
	/// Static, so it is shared across instances. Awake and ResumeGame clear it; PauseGame,
	/// ShowLevelComplete and ShowLevelFailed set it.
	/// </summary>
	public static bool isPause;

	public GameObject AmmoText;

	public GameObject Gun;

	/// <summary>
	/// Once false, Update deactivates InGameUI every frame, so later calls that re-enable it are
	/// undone on the next frame.
	/// </summary>
	public bool gameui;

	public GameObject OkBtn;

	public string ObjectiveText;

	public Text Objective;

	[Header("For Cut Scene")]
	public float waitTime = 5.0f;
	public GameObject CutSceneParent;
	public GameObject DoorForAnim;
	public GameObject ExtraItems;
	public GameObject[] ObjectsToEnable;

	void Awake ()
	{
		gameui = true;
		isPause = false;
		StartCoroutine (writeText (Objective, ObjectiveText, 0.035f));
		// Time scale 0 does not stop writeText, because it waits on real time. Scaled waits in
		// waitForCutScene only advance once time scale is nonzero again, for example after
		// ObjectiveOkBtnPressed.
		Time.timeScale = 0.0f;
		StartCoroutine (waitForCutScene ());
	}

	IEnumerator waitForCutScene(){
		// Level8 only. The timed sequence depends on child order under CutSceneParent: it swaps
		// child 0 for child 1, aims child 1's first child at its second, shows child 2 and starts
		// the door animator, then turns off every camera beneath the parent.
		if (Application.loadedLevelName == "Level8") {
			yield return new WaitForSeconds (3.0f);
			CutSceneParent.transform.GetChild (0).gameObject.SetActive (false);
			CutSceneParent.transform.GetChild (1).gameObject.SetActive (true);
			yield return new WaitForSeconds (11.5f);
			CutSceneParent.transform.GetChild (1).GetChild (0).transform.LookAt (CutSceneParent.transform.GetChild (1).GetChild (1).transform);
			yield return new WaitForSeconds (2.0f);
			CutSceneParent.transform.GetChild (2).gameObject.SetActive (true);
			DoorForAnim.GetComponent<Animator> ().enabled = true;
			yield return new WaitForSeconds (2.0f);
			foreach (var item in CutSceneParent.GetComponentsInChildren<Camera>()) {
				item.gameObject.SetActive (false);
			}
			ExtraItems.SetActive (true);
		}
		yield return new WaitForSeconds(waitTime);
		foreach(GameObject item in ObjectsToEnable){
			item.SetActive (true);
		}
		// Other levels hide the whole cut-scene parent. Level8 keeps it and only turns off the
		// camera under ExtraItems.
		if (Application.loadedLevelName != "Level8") {
			CutSceneParent.SetActive (false);
		} else {
			ExtraItems.GetComponentInChildren<Camera> ().gameObject.SetActive (false);
		}
		
		Time.timeScale = 1.0f;
	}

	void Update ()
	{

		Cursor.visible = false;

		if (FPSInput.GetComponent<FPSInputController> ().gunHanddle) {
			// The cast truncates the slider value, so 3.7 becomes zoom level 3.
			FPSInput.GetComponent<FPSInputController> ().gunHanddle.ZoomAdjust ((int)ScopeZoomSlider.GetComponent<Slider> ().value);
		}

		AmmoText.GetComponent<Text> ().text = Gun.GetComponent<Gun> ().AmmoIn + "/" + Gun.GetComponent<Gun> ().Clip;


		if (!gameui) {
			InGameUI.SetActive (false);
		}

	}


	public void ObjectiveOkBtnPressed (GameObject sender)
	{

		sender.transform.parent.GetComponent<TweenColor> ().PlayReverse ();
		Time.timeScale = 1.0f;

		StartCoroutine (wait (sender));
	}

	IEnumerator wait (GameObject sender)
	{
		// Every child, the OK button included, is hidden before the one-second wait; the parent
		// itself is hidden only afterward.
		for (int i = 0; i < sender.transform.parent.childCount; i++) {
			sender.transform.parent.GetChild (i).gameObject.SetActive (false);
		}
		yield return new WaitForSeconds (1.0f);

		InGameUI.SetActive (true);
		sender.transform.parent.gameObject.SetActive (false);
	}

	IEnumerator writeText (Text obj, string text, float speed)
	{
		
		string gradualText = string.Empty;
		obj.text = "_";


		// Each pass appends one character and waits speed real seconds, so 40 characters at 0.035
		// take about 1.4 s. For empty text the loop is skipped and OkBtn is never shown.
		for (int i = 0; i < text.Length; i++) {
			gradualText += text [i];
			obj.text = gradualText + "";
			  
			yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (speed));
			if (i == text.Length - 1) {
				OkBtn.SetActive (true);
				obj.GetComponent<AudioSource> ().Stop ();
			}
		}

		//Complete text
		obj.text = text;
	}

	public static class CoroutineUtil
	{
		public static IEnumerator WaitForRealSeconds (float time)
		{
			// Polls unscaled time each frame, so the wait still ends while time scale is 0.
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < start + time) {
				yield return null;
			}
		}
	}

	public void StartGame ()
	{
		InGameUI.SetActive (true);
	}

	public void ScopeToggle ()
	{
		FPSInput.GetComponent<FPSInputController> ().gunHanddle.Zoom ();
		if (!ScopeZoomSlider.activeSelf) {
			ScopeZoomSlider.SetActive (true);
		} else {
			ScopeZoomSlider.SetActive (false);
		}
	}

	public void Fire ()
	{
		FPSInput.GetComponent<FPSInputController> ().gunHanddle.Shoot ();
	}

	public void ShowLevelComplete ()
	{
		// Progress is stored under the current level's key and only raised. For example, with
		// LevelSelected 3 and a stored value of 2, it writes 4. A missing key reads as 0.
		if (PlayerPrefs.GetInt ("LevelSelected", 1) + 1 > PlayerPrefs.GetInt (GeneratePrisoners.currentGameLevel.ToString ())) {
			PlayerPrefs.SetInt (GeneratePrisoners.currentGameLevel.ToString (), PlayerPrefs.GetInt ("LevelSelected", 1) + 1);
		}
		gameui = false;

		// Closing the scope through ScopeToggle keeps the gun's zoom state and the slider's
		// visibility in step.
		if (ScopeZoomSlider.activeSelf) ScopeToggle ();

		Debug.Log ("UIDisable");
		LevelCompleteP.SetActive (true);
		isPause = true;
		Time.timeScale = 0.0f;

		ConsoliAds.Instance.ShowInterstitial (4);
	}

	public void ShowLevelFailed ()
	{
		gameui = false;

		if (ScopeZoomSlider.activeSelf) ScopeToggle ();

		LevelFailedP.SetActive (true);
		isPause = true;
		Time.timeScale = 0.0f;

		ConsoliAds.Instance.ShowInterstitial (5);
	}

	public void PauseGame ()
	{
		isPause = true;
		InGameUI.SetActive (false);
		PauseUI.SetActive (true);

		gameObject.GetComponent<AudioSource> ().Play ();

		Time.timeScale = 0.0f;

		ConsoliAds.Instance.ShowInterstitial (3);
	}

	public void ResumeGame ()
	{
		gameObject.GetComponent<AudioSource> ().Play ();
		isPause = false;
		InGameUI.SetActive (true);
		PauseUI.SetActive (false);
		
		Time.timeScale = 1.0f;
	}

	public void Restart ()
	{
		gameObject.GetComponent<AudioSource> ().Play ();
		// Time scale is not reset here, but Awake in the reloaded scene sets it to 0 anyway.
		Application.LoadLevel (Application.loadedLevel);
	}

	public void BackToMM ()
	{
		gameObject.GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1.0f;
		Application.LoadLevel (0);
	}

	public void LoadNextLevel ()
	{
		ConsoliAds.Instance.ShowInterstitial (1);
		gameObject.GetComponent<AudioSource> ().Play ();

		// The flag is set before scene 0 loads, so the menu can read it.
		MainMenu.backFromGame = true;
		Time.timeScale = 1.0f;
		Application.LoadLevel (0);
	}

}
