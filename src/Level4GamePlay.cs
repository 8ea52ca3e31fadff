/*
 * Keeps this character turned toward Enemy until one of two triggers ends the level. A "Man"
 * collider entering is checked first and leads to that person's death and a level-fail screen. A
 * hit from the player's root while IsHittingScript.isHitting is true leads to this character's
 * death and a level-success screen. Each path disables this collider, so the trigger fires only
 * once.
 */
using UnityEngine;
using System.Collections;

public class Level4GamePlay : MonoBehaviour {
	public Transform Enemy;
	public Transform BloodParticles;
	private bool isDone;
	// Use this for initialization
	void Start () {
		isDone=false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isDone){
			this.transform.LookAt(this.Enemy);
		}
	}
	void OnTriggerEnter(Collider col){
		if(col.tag=="Man"){
			this.GetComponent<Collider>().enabled=false;
			this.GetComponent<Animator>().SetBool("Hit",true);
			isDone=true;
			StartCoroutine(wait(col));
		}
		else if(col.transform.root.tag=="Player"&& col.transform.root.GetComponent<IsHittingScript>().isHitting && !isDone){
			this.GetComponent<Collider>().enabled=false;
			StartCoroutine(waitForComplete());
		}
	}
	
	
	
	IEnumerator waitForComplete(){
		yield return new WaitForSeconds (0.5f);
		this.BloodParticles.position=new Vector3(this.transform.position.x, this.transform.position.y+1.4f, this.transform.position.z);
		Destroy(this.BloodParticles.gameObject, 1f);
		this.GetComponent<Animator>().SetBool("Dead",true);
		// At time scale 0.5, the following one-second wait lasts about two real seconds before the
		// success screen.
		Time.timeScale=0.5f;
		yield return new WaitForSeconds (1);
		FindObjectOfType<UIManager>().ShowLevelSuccess();
	}
	
	
	IEnumerator wait(Collider col){
		yield return new WaitForSeconds (0.5f);
		// The blood effect is placed 1.4 units above the person who entered.
		this.BloodParticles.position=new Vector3(col.transform.position.x, col.transform.position.y+1.4f, col.transform.position.z);
		Destroy(this.BloodParticles.gameObject, 1.2f);
		col.transform.root.GetComponent<Animator>().SetBool("PersonDead",true);
		yield return new WaitForSeconds  (2f);
		FindObjectOfType<UIManager>().ShowLevelFail();
	}
}
