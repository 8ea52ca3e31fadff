/*
 * Runs a timed level-3 sequence from Start. After eight seconds a move button appears, and a
 * second later a held dumbbell is thrown at the player in slow motion. About 1.45 seconds after
 * normal speed returns, every "Prisoner" is switched on for the fight, and each "Man" in turn
 * stops its random animations and cheers.
 */
using UnityEngine;
using System.Collections;

public class Level3GamePlay : MonoBehaviour {
	
	public GameObject DumbellInHand;
	public GameObject MoveBtn;
	private bool isEnemyEnable;
	public float zForce = 30;
	// Use this for initialization
	void Start () {
		this.isEnemyEnable=false;
		StartCoroutine( ForLevel3());
	
	}
	
	IEnumerator ForLevel3(){
		yield return new WaitForSeconds (8);
		this.MoveBtn.SetActive(true);
		yield return new WaitForSeconds (1);
		this.DumbellInHand.transform.root.transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform);
		this.DumbellInHand.transform.parent=null;
		this.DumbellInHand.GetComponent<Rigidbody>().isKinematic=false;
		this.DumbellInHand.transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform.GetChild(0).transform);
		// The impulse acts along the dumbbell's own forward axis, which the LookAt above points at
		// the player's first child.
		this.DumbellInHand.GetComponent<Rigidbody>().AddRelativeForce(0f,0f,this.zForce, ForceMode.Impulse);
		// WaitForSeconds counts scaled time, so the 0.45 s wait at scale 0.4 lasts about 1.125
		// real seconds before the button hides and speed resets.
		Time.timeScale=0.4f;
		yield return new WaitForSeconds(0.45f);
		this.MoveBtn.SetActive(false);
		Time.timeScale=1f;
		yield return new WaitForSeconds(1.45f);
		EnableAllEnemy();
		foreach(GameObject person in GameObject.FindGameObjectsWithTag("Man")){
			Destroy(person.GetComponent<PlayRandomAnims>());
			// The wait sits inside the loop, so the cheers are staggered 1.5 s apart, one person
			// at a time.
			yield return new WaitForSeconds(1.5f);
			person.GetComponent<Animator>().SetTrigger("Cheer");
		}
	}
	void EnableAllEnemy(){
		this.isEnemyEnable=true;
		foreach(GameObject enemy in GameObject.FindGameObjectsWithTag("Prisoner")){
			foreach(MonoBehaviour script in enemy.GetComponents<MonoBehaviour>()){
				// Every behaviour on the prisoner is switched on except the RandomIdleAnim
				// returned by GetComponent.
				if(script!=enemy.GetComponent<RandomIdleAnim>()){
				script.enabled=true;
				}
			}
			enemy.GetComponent<NavMeshAgent>().enabled=true;
			enemy.GetComponent<Animator>().SetTrigger("StartFight");
			enemy.GetComponent<Rigidbody>().constraints=RigidbodyConstraints.FreezeAll;
			enemy.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
}
