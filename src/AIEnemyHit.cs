/*
 * Gates an AI fighter's unarmed punch behind a randomized cooldown. Update advances a timer each
 * frame. NavAgentMove calls Attack when the fighter is in range; Attack sets the hit flag and the
 * "Attack1" animator bool, and StopAttack clears both 0.4 seconds later.
 */
using UnityEngine;
using System.Collections;

public class AIEnemyHit : MonoBehaviour {

	public bool hasBat = false;
	Animator anim ;



	float currentAttackTime;
	public float maxAttackCoolDown = 3.0f;
	public float attackCoolDown  = 4.0f;
	float randomCooldown ;

	public float healthDecValue = 10.0f;

	void Start () {
		transform.parent = null;
		anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {

		// The threshold is re-rolled every frame. With attackCoolDown 4 it falls between 2 and 4,
		// so the timer stops growing once it passes the current roll.
		randomCooldown = Random.Range (attackCoolDown/2, attackCoolDown);

		if (currentAttackTime <= randomCooldown) {
			currentAttackTime += Time.deltaTime;
		
		}
	}

	public void Attack(){

		Animator AnimOfFollowObj = GetComponent <NavAgentMove>().FollowObject.GetComponent<Animator>();

		if(AnimOfFollowObj.GetBool("PersonDead")){
		
			return;

		}

		if (!hasBat) {
			if (currentAttackTime >= randomCooldown) {
	
				GetComponent<IsHittingScript> ().isHitting = true;
	
				currentAttackTime = 0.0f;
	
				anim.SetBool ("Attack1", true);
	
				StartCoroutine (StopAttack ());
	
			}
		
		
		}



	}
	
	IEnumerator StopAttack(){

		yield return new WaitForSeconds (0.4f);

		if (!hasBat) { 
		
			GetComponent<IsHittingScript> ().isHitting = false;
	
			anim.SetBool ("Attack1", false);
		
		}
	

	}
}
