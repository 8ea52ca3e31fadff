/*
 * Two Escape releases within 0.3 seconds open the exit popup, request an interstitial ad with
 * AdIndex, and pause time. The popup's buttons either quit the app or resume play. The first
 * instance registered is kept across scene loads.
 */
using UnityEngine;

#pragma warning disable 618

public class QuitApp : MonoBehaviour {
	static QuitApp instance = null;
	uint exitCount = 0;
	public GameObject ExitPopup;
	

	[SerializeField]
	int AdIndex = 1;
	

	void Start()
	{
		if (!instance)
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
	}
	
	void Update()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) {
			exitCount++;
			// The 0.3-second window starts at the first release and is not restarted by the
			// second.
			if(!IsInvoking("disableDoubleClick"))
				Invoke("disableDoubleClick", 0.3F);
		}
		
		if (exitCount == 2) {
			ShowQuitPanel();
			CancelInvoke("disableDoubleClick");
			Time.timeScale = 0;
		}
	}
	
	public void ShowQuitPanel()
	{
		ExitPopup.SetActive(true);
		exitCount = 0;
		ConsoliAds.Instance.ShowInterstitial (AdIndex);
	}
	
	public void ChangeToGamePlay(){
		Application.LoadLevel("GamePlay");
	}
	
	public void ExitYes()
	{
		Application.Quit();
	}
	
	public void ExitNo()
	{
		Time.timeScale = 1;
		ExitPopup.SetActive(false);
	}
	
	void disableDoubleClick ()
	{
		exitCount = 0;
	}
}
