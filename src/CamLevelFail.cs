/*
 * When the player enters this trigger, it shows the red fail image, marks the player dead, and
 * three seconds later asks UIManager for the fail screen.
 */
using UnityEngine;
using System.Collections;

public class CamLevelFail : MonoBehaviour {
	UIManager UIM;
	public GameObject FailRedImage;
	// Use this for initialization
	void Start () {
		UIM = FindObjectOfType<UIManager> ();
	}
	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player") {
			FailRedImage.SetActive(true);
			col.GetComponent<HealthScript>().isDead = true;
			StartCoroutine(FailNow());
				}	
	}
	
	IEnumerator FailNow()
	{
		yield return new WaitForSeconds(3f);
		UIM.ShowLevelFail ();
	}
}
