/*
 * Turns an ATM object into a breakable target, but only on level selections 6 and 8. Weapon
 * strikes count only while the player's Animator has Attack1 set, with a 0.8-second cooldown
 * between counted strikes. The fourth counted strike spawns a money object and removes the
 * machine. The static MachinesDone and MoneyDone counters are shared by every machine and by
 * CollectMoney, which reads MoneyDone to decide level success. Breaking the third machine switches
 * on the enemies and the remaining-count UI.
 */
using UnityEngine;
using System.Collections;

public class AtmMachineHits : MonoBehaviour {
	bool canHit;
	int hitsCount;
	public GameObject particle;
	public GameObject AtmMoney;
	public GameObject remainingUI;
	public GameObject enemiesParent;
	public GameObject MiniMap;
	public static int MachinesDone;
	public static int MoneyDone;
	Animator Anim;
	bool canCount;
	// Use this for initialization
	void Start () {
		// On any other level, canHit and canCount stay false, so OnTriggerEnter never counts a
		// hit.
		if (PlayerPrefs.GetInt ("LevelSelected", 1) == 6 || PlayerPrefs.GetInt ("LevelSelected", 1) == 8) {
			Anim = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
			canCount = true;
			MachinesDone = 0;
			MoneyDone = 0;
						remainingUI.SetActive (false);
						canHit = true;
						hitsCount = 0;
						GetComponent<BoxCollider> ().isTrigger = true;
			InvokeRepeating("ShowinMap",1f,1f);
						
				}
	}







	void ShowinMap()
	{
		print ("Calling");
		if (MiniMap.activeInHierarchy) {
			GetComponent<bl_MiniMapItem>().enabled = true;
			CancelInvoke("ShowinMap");
				}
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "myWeapon" && canHit && canCount && Anim.GetBool("Attack1")) {
			StartCoroutine(canCountBoolSet());
			canCount = false;
			Vector3 particlePosition = transform.position;
						particlePosition.y += 2f;
						Instantiate (particle, particlePosition, Quaternion.identity);
						hitsCount++;
						if (hitsCount == 4) {
								GameObject go = Instantiate (AtmMoney, gameObject.transform.position, AtmMoney.transform.rotation) as GameObject;
								go.SetActive (true);
								MachinesDone++;
				print ("AtmMachineHits.MachinesDone "+MachinesDone);
								if (MachinesDone == 3) {
										enemiesParent.SetActive (true);
										remainingUI.SetActive (true);
								}
								GetComponent<bl_MiniMapItem>().DestroyItem(this);
								gameObject.SetActive(false);
						
						}
				}
		}

	IEnumerator canCountBoolSet()
	{
		yield return new WaitForSeconds (0.8f);
		canCount = true;
	}
}
