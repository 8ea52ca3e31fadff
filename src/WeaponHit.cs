/*
 * Applies melee damage from a weapon collider, with the amount fixed in Start by the root object's
 * tag and by hasBat. OnTriggerEnter ignores the weapon's own root and anything that shares its
 * root tag. Player hits require the attacker's IsHittingScript flag, an attack animation state and
 * no active shield. Prisoner and partner hits also require a living attacker and trigger hit
 * effects. Any other object with an Animator gets a 0.7-second GettingHit pulse.
 */
using UnityEngine;
using System.Collections;

public class WeaponHit : MonoBehaviour {
	
	private AIEnemyHit parentHit;
	public bool hasBat;
	private float healthDecValue;

	private GameObject _particleList;

	private bool isEnemyEnable;
	
	public GameObject[] particlesList;
	
	// Use this for initialization
	void Start()
	{
		_particleList =GameObject.Find("ParticleList");
		// Damage per hit is 20 with a bat and 10 without for prisoners and partners, and 40 and 30
		// for the player. Any other root tag leaves the damage at 0.
		if ( gameObject.transform.root.tag == "Prisoner" )
		{
			parentHit=GetComponentInParent<AIEnemyHit>();
			if(hasBat)
			{
				healthDecValue=20.0f;
			}
			else
			{
				healthDecValue=10.0f;
			}
		}
		else if(gameObject.transform.root.tag=="Player")
		{
			if(hasBat)
			{
				healthDecValue=40.0f;
			}
			else
			{
				healthDecValue=30.0f;
			}
		}
		else if(gameObject.transform.root.tag=="Partner")
		{
			if(hasBat)
			{
				healthDecValue=20.0f;
			}
			else
			{
				healthDecValue=10.0f;
			}
		}

	}

	IEnumerator ForLevel3()
	{
		yield return new WaitForSeconds (15f);
	}

	/// <summary>
	/// Runs once per weapon, because callers check isEnemyEnable and it is set here. For each
	/// Prisoner-tagged object, it enables every script except RandomIdleAnim, enables the
	/// NavMeshAgent, fires StartFight, freezes the Rigidbody and activates the first child.
	/// </summary>
	void EnableAllEnemy ()
	{
		isEnemyEnable = true;
		GameObject[] allPrisoners = GameObject.FindGameObjectsWithTag ("Prisoner");
		foreach(GameObject prisoner in allPrisoners){
			foreach(MonoBehaviour script in prisoner.GetComponents<MonoBehaviour>()){
				if(script != prisoner.GetComponent<RandomIdleAnim>()){
					script.enabled = true;
				}
			}
			prisoner.GetComponent<NavMeshAgent>().enabled = true;
			prisoner.GetComponent<Animator>().SetTrigger("StartFight");
			prisoner.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			prisoner.transform.GetChild(0).gameObject.SetActive (true);
		}
	}

	void OnTriggerEnter (Collider CollisionObject)
	{
		// Comparing root tags keeps a weapon from hurting its own side; for example, a prisoner's
		// weapon touching another prisoner does nothing.
		if( CollisionObject.gameObject !=gameObject.transform.root.gameObject && gameObject.transform.root.tag != CollisionObject.transform.root.tag)
		{
			if( CollisionObject.gameObject.tag == "Player" )
			{
				print ("Hitting Player");
				if( ! CollisionObject.gameObject.GetComponent<ActiveWeapon>().isShieldActive )
				{
					print (CollisionObject.name + healthDecValue);
					if( gameObject.transform.root.GetComponent<IsHittingScript>().isHitting)
					{
						// Against the player, only the slash1, Punch1 and Punch2 states deal
						// damage; slash2 counts only in the prisoner and partner branch.
						if (gameObject.transform.root.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("slash1")
						    || gameObject.transform.root.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch1")
						    || gameObject.transform.root.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch2")) {
							if( !	CollisionObject.GetComponent<HealthScript>().isDead ){
								CollisionObject.gameObject.GetComponent<HealthScript>().DecreaseHealth(healthDecValue);
							}
						}
					}
				}
			}
			else if( ( CollisionObject.gameObject.tag == "Prisoner" || CollisionObject.gameObject.tag == "Partner" )
			        && !gameObject.transform.root.GetComponent<Animator>().GetAnimatorTransitionInfo(0).IsName("Hit 1") )
			{
				// Reached only when the attacker's Animator is not in a transition named Hit 1.
				print (CollisionObject.name + healthDecValue);
				if( gameObject.transform.root.GetComponent<IsHittingScript>().isHitting &&
				   gameObject.transform.root.GetComponent<HealthScript>().isDead==false )
				{
					if (gameObject.transform.root.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("slash1")
					    || gameObject.transform.root.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("slash2")
					    || gameObject.transform.root.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch1")
					    || gameObject.transform.root.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch2")){
						if( !	CollisionObject.GetComponent<HealthScript>().isDead )
						{
							// A hit from the player or a partner makes the victim follow its
							// attacker, while prisoner attackers leave FollowObject as it is.
							if(CollisionObject.GetComponent<NavAgentMove>())
							{
								if(gameObject.transform.root.tag == "Player" || gameObject.transform.root.tag == "Partner")
								{
									CollisionObject.GetComponent<NavAgentMove>().FollowObject= gameObject.transform.root.gameObject;
								}
							}
							CollisionObject.gameObject.GetComponent<HealthScript>().DecreaseHealth(healthDecValue);
						}
						// This wake-up and the hit effect below run even when the victim is
						// already dead, because they sit outside the isDead check.
						if(Application.loadedLevelName=="Level1" || Application.loadedLevelName == "Level3")
						{
							if(!isEnemyEnable)
							{
								EnableAllEnemy ();
							}
						}
						GettingHitEffect(CollisionObject);
					}
				}
			}
			else
			{
				// Targets that have neither tag take no health loss here; if the target has
				// PolicePrefatHit, it is told who struck.
				if( CollisionObject.GetComponent<Animator>() )
				{
					if ( CollisionObject.GetComponent<PolicePrefatHit >() )
					{
						CollisionObject.GetComponent<PolicePrefatHit >().StartHit(gameObject.transform.root.gameObject);
					}
					CollisionObject.GetComponent<Animator>().SetBool("GettingHit",true);
					StartCoroutine(StopHit(CollisionObject.gameObject));
				}
			}
		}
	}

	IEnumerator StopHit(GameObject GO)
	{
		yield return new WaitForSeconds (0.7f);
		GO.GetComponent<Animator>().SetBool("GettingHit",false);
	}

	void GettingHitEffect(Collider col)
	{
		Vector3 pos = new Vector3(col.transform.position.x, col.transform.position.y+1F, col.transform.position.z);
		
		// Integer Random.Range excludes its upper bound, so this picks from particles 0 to 8 and,
		// below, from sounds 0 to 2; both lists must hold at least that many entries.
		var go1 = _particleList.GetComponent<AssignPArticleList> ().particlesList [UnityEngine.Random.Range (0, 9)].gameObject;
		var go2 = _particleList.GetComponent<AssignPArticleList>().bloodParticle;
		
		GameObject particleToPlay = Instantiate(go1, pos, col.transform.rotation) as GameObject;
		GameObject bloodToPlay = Instantiate(go2, pos, col.transform.rotation) as GameObject;

		_particleList.GetComponent<AssignPArticleList> ().HitSound.clip = _particleList.GetComponent<AssignPArticleList> ().soundList [UnityEngine.Random.Range (0, 3)];
		_particleList.GetComponent<AssignPArticleList> ().HitSound.Play ();
		
		Destroy(particleToPlay,3F);
		Destroy(bloodToPlay,1F);
	}
}
