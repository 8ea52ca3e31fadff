/*
 * On player contact, this pickup adds coins to the saved total. On level selections 6 and 8 it
 * adds 100, and it triggers level success once MoneyDone reaches 3 with four prisoner deaths. On
 * other levels it adds 25.
 */
using UnityEngine;

public class CollectMoney : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player") {
			if(PlayerPrefs.GetInt("LevelSelected",1) == 6 || PlayerPrefs.GetInt("LevelSelected",1) == 8){
				GetComponent<bl_MiniMapItem>().DestroyItem(this);
				AtmMachineHits.MoneyDone ++;
				PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",0)+100);
				if(HealthScript.prisonerDeathCount == 4 && AtmMachineHits.MoneyDone == 3 )
				{
				FindObjectOfType<UIManager>().ShowLevelSuccess();
				}
				Destroy(transform.parent.gameObject);
			}
			else{
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",0)+25);
			GetComponent<bl_MiniMapItem>().DestroyItem(this);
			Destroy(gameObject);
			}
			
		}
	}
}
