/*
 * Runs the weapon shop screen using PlayerPrefs. Awake always marks weapon 1 as owned, hides the
 * buy buttons of owned weapons, resets the choice to weapon 1 and saves it as the zero-based
 * SelectedWeapon. Clicking a slot selects that weapon, unless its still-visible buy button shows
 * it is not owned. BuyBtn takes the price from Coins and marks the weapon bought. A completed
 * rewarded video adds 100 coins.
 */
using UnityEngine;
using Stores;
using UnityEngine.UI;

public class WeaponsSelection : MonoBehaviour {

	public GameObject[] BuyButtons;
	public static int WeaponNum=1;

	public GameObject NextBtn;
	public GameObject Loading;

	public Text CoinsText;

    private void Awake()
	{
		CoinsText.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();

		// Weapon 1 is owned by default, so the check below always hides the first buy button.
		PlayerPrefs.SetInt ("BuyBtn" + 1, 1);
		WeaponNum = 1;

		if (PlayerPrefs.GetInt ("BuyBtn" + 1, 0) == 1)
		{
			BuyButtons [0].SetActive (false);
		}

		if (PlayerPrefs.GetInt ("BuyBtn" + 2, 0) == 1)
		{
			BuyButtons [1].SetActive (false);
		}

		if (PlayerPrefs.GetInt ("BuyBtn" + 3, 0) == 1)
		{
			BuyButtons [2].SetActive (false);
		}

		if (PlayerPrefs.GetInt ("BuyBtn" + 4, 0) == 1)
		{
			BuyButtons [3].SetActive (false);
		}
		PlayerPrefs.SetInt ("SelectedWeapon", WeaponNum-1);
	}

	public void CarSelectButtonClick(GameObject SelectedCar)
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			gameObject.GetComponent<AudioSource> ().Play ();
		}

		// FindGameObjectsWithTag returns only active objects, so this switches off whichever
		// "time"-tagged objects are showing before the new selection turns its own child 0 on.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag ("time"))
			go.SetActive (false);

		// Child 1 named "1" to "4" is taken as the slot's buy button. If it is still active, the
		// weapon is not owned, so Next is hidden and the selection is unchanged.
		if (SelectedCar.transform.GetChild (1).name == "1" || SelectedCar.transform.GetChild (1).name == "2" || SelectedCar.transform.GetChild (1).name == "3" || SelectedCar.transform.GetChild (1).name == "4") 
		{
			if (SelectedCar.transform.GetChild (1).gameObject.activeInHierarchy == false) 
			{
				SelectedCar.transform.GetChild (0).gameObject.SetActive (true);
				// The slot's name must be an integer, or int.Parse throws a FormatException. A
				// slot named "3" is saved as index 2.
				WeaponNum = int.Parse (SelectedCar.name);
				PlayerPrefs.SetInt ("SelectedWeapon", WeaponNum - 1);
                NextBtn.SetActive (true);
			}
			else
			{
				NextBtn.SetActive (false);
			}
		}

		else 
		{
			NextBtn.SetActive (true);
			SelectedCar.transform.GetChild (0).gameObject.SetActive (true);
			WeaponNum = int.Parse (SelectedCar.name);
			PlayerPrefs.SetInt ("SelectedWeapon", WeaponNum - 1);
		}
	}

	public void BtnNext()
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			gameObject.GetComponent<AudioSource> ().Play ();
		}
        Loading.SetActive(true);
		MainMenu.backFromGame = true;
        Application.LoadLevel(0);
	}

	public void BtnBack()
	{
		Application.LoadLevel (0);
	}

	public void BuyBtn(GameObject Btn)
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			gameObject.GetComponent<AudioSource> ().Play ();
		}

		if (Btn.name == "1") 
		{
			// Weapon 1 costs nothing, so this check always passes and Coins is written back
			// unchanged.
			if (PlayerPrefs.GetInt("Coins",0) >= 0) {

				PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",0));
				PlayerPrefs.SetInt ("BuyBtn" + Btn.name, 1);
				Btn.SetActive (false);
			}
		}

	if (Btn.name == "2") 
	{
			// The check runs before the subtraction, so Coins never goes below zero. With 500
			// coins, weapon 2 leaves 100, and weapon 3 at 550 is refused.
			if (PlayerPrefs.GetInt("Coins",0) >= 400) {

				PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",0) - 400);
				PlayerPrefs.SetInt ("BuyBtn" + Btn.name, 1);
				Btn.SetActive (false);
			}
		}

		if (Btn.name == "3") 
		{
			if (PlayerPrefs.GetInt("Coins",0) >= 550) {

				PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",0) - 550);
				PlayerPrefs.SetInt ("BuyBtn" + Btn.name, 1);
				Btn.SetActive (false);
			}
		}


		if (Btn.name == "4") 
		{
			if (PlayerPrefs.GetInt("Coins",0) >= 700) {

				PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",0) - 700);
				PlayerPrefs.SetInt ("BuyBtn" +Btn.name, 1);
				Btn.SetActive (false);
			}
		}

        CoinsText.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
	}

	public void VideoButtonClicked()
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1)
		{
			gameObject.GetComponent<AudioSource> ().Play ();
		}

		ConsoliAds.Instance.ShowRewardedVideo (6);
	}

	/// <summary>
	/// Subscribing on enable and unsubscribing on disable means rewards are added only while this
	/// screen is active.
	/// </summary>
	void OnEnable () { ConsoliAds.onRewardedVideoAdCompletedEvent += OnRewardedComplete; }

	void OnDisable () { ConsoliAds.onRewardedVideoAdCompletedEvent -= OnRewardedComplete; }

	public void OnRewardedComplete()
	{
		PlayerPrefs.SetInt ("Coins",PlayerPrefs.GetInt ("Coins",0) + 100);
		CoinsText.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
	}
}
