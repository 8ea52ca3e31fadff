/*
 * Handles the in-level buttons and end-of-level panels. Each button plays the tap sound only when
 * the Sound pref is 1; GetInt's default of 0 means no sound when the pref is unset. Pause freezes
 * time and resume restores it. Restart, Home and Next reset time to 1 before loading a scene, so
 * the new scene does not start frozen. Success and fail hide the gameplay UI, open their panel and
 * show an interstitial ad 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using Stores;

public class UIManager : MonoBehaviour {

	AudioSource btnTap;

	public GameObject GameplayUI;
	public GameObject PausePanel;
	public GameObject LevelSuccessPanel;
	public GameObject LevelFailPanel;
    public GameObject loading;
	public GameObject prisonerCounterText;

    public float RequiredTimeScale = 1;

	void Start ()
	{
		btnTap = GameObject.Find ("BtnTap").GetComponent<AudioSource> ();
	}

	public void ObjectiveOkBtnPressed(GameObject sender)
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) 
		{
			btnTap.Play ();
		}

		sender.transform.parent.GetComponent<TweenColor> ().PlayReverse ();

        // Time must run again before the coroutine starts, because its one-second WaitForSeconds
        // uses scaled time.
        Time.timeScale = RequiredTimeScale;

		StartCoroutine (wait (sender));

	}

	IEnumerator wait(GameObject sender)
	{
		for(int i=0;i<sender.transform.parent.childCount;i++)
		{
            sender.transform.parent.GetChild(i).gameObject.SetActive(false);
		}

		yield return new WaitForSeconds (1);

		// During a start cut scene, gameplay UI stays hidden here; ScriptManager's cut-scene
		// coroutine enables the level's objects instead.
		if(!FindObjectOfType<ScriptManager>().isCutSceneOnStart)
			GameplayUI.SetActive(true);

		sender.transform.parent.gameObject.SetActive (false);
	}

	void RemoveBanner()
	{
	}

	public void PauseBtnPressed()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) 
		{
			btnTap.Play ();
		}

		Time.timeScale = 0;
		PauseBtnsAnimation ("Pause");
		GameplayUI.SetActive (false);

        ConsoliAds.Instance.ShowInterstitial(3);
	}

	void PauseBtnsAnimation(string Param)
	{
		// Any value other than "Pause" hides the panel.
		if (Param == "Pause") 
		{
			PausePanel.SetActive (true);
		}  

		else 
		{
			PausePanel.SetActive (false);
		}
	}

	public void ResumeBtnPressed()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) 
		{
			btnTap.Play ();
		}

        Time.timeScale = 1;
        PauseBtnsAnimation ("Reverse");
		GameplayUI.SetActive (true);
	}

	public void RestartBtnPressed()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) 
		{
			btnTap.Play ();
		}

        Time.timeScale = 1;
        loading.SetActive(true);
		Application.LoadLevel (Application.loadedLevel);
	}

	public void NextBtnPressed()
	{
        ConsoliAds.Instance.ShowInterstitial(1);

		if (PlayerPrefs.GetInt ("Sound") == 1) 
		{
			btnTap.Play ();
		}

		Time.timeScale = 1;
		MainMenu.backFromGame = true;
        loading.SetActive(true);
        Application.LoadLevel (0);
	}

	public void HomeBtnPressed()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) 
		{
			btnTap.Play ();
		}

        Time.timeScale = 1;
        loading.SetActive(true);
        Application.LoadLevel (0);
	}

	public void EnableGamePlayUI()
	{
		GameplayUI.SetActive (true);
	}

	public void DisableGamePlayUI()
	{
		GameplayUI.SetActive (false);
	}

	public void ShowLevelSuccess()
	{
		GameplayUI.SetActive (false);
        
        // Progress only ever rises. With LevelSelected 3 and a stored value of 2 under the current
        // level's key, 4 > 2, so 4 is saved. A stored 5 would be left as it is.
        if (PlayerPrefs.GetInt("LevelSelected", 1) + 1 > PlayerPrefs.GetInt(GeneratePrisoners.currentGameLevel.ToString()))
        {
            PlayerPrefs.SetInt(GeneratePrisoners.currentGameLevel.ToString(), PlayerPrefs.GetInt("LevelSelected", 1) + 1);
        }

        // HeroUIController is found by name and is used only when that object exists in the scene.
        if(GameObject.Find("HeroUIController"))
        {
            GameObject.Find("HeroUIController").GetComponent<HeroUIController>().Attack1Up();
            GameObject.Find("HeroUIController").GetComponent<HeroUIController>().AttackWeaponUp();
        }

		LevelSuccesBtnsAnimation ();

       StartCoroutine("ShowADSuccess");
	}

	public void ShowLevelFail()
	{
		GameplayUI.SetActive (false);

		LevelFailBtnsAnimation ();

		StartCoroutine("ShowADFail");
	}

	void LevelFailBtnsAnimation()
	{
		LevelFailPanel.SetActive (true);
	}

	void LevelSuccesBtnsAnimation()
	{
		LevelSuccessPanel.SetActive (true);
	}

    IEnumerator ShowADSuccess()
    {
        yield return new WaitForSeconds(0.1f);

        ConsoliAds.Instance.ShowInterstitial(4);
    }

    IEnumerator ShowADFail()
    {
        yield return new WaitForSeconds(0.1f);

        ConsoliAds.Instance.ShowInterstitial(5);
    }
}
