/*
 * Moves a character with a NavMeshAgent. A Civilian with no target takes the first Prisoner-tagged
 * object it finds. Non-police characters walk to the point under a left click, and police chase
 * FollowObject. Inside stoppingDistance the character stops walking and calls AIEnemyHit.Attack
 * every frame, and that method's cooldown limits the actual hits.
 */
using UnityEngine;
using System.Collections;

public class NavAgentMove : MonoBehaviour {

	NavMeshAgent agent;

	public GameObject FollowObject;
	public bool police;
	Animator anim;

	AIEnemyHit AIEnemH;

	public GameObject[] Wheels ;	

	public bool Civilian;

	HealthScript HS;

	// Use this for initialization
	void Start () {
	HS = GetComponent<HealthScript>();
		agent = this.gameObject.GetComponent<NavMeshAgent> ();
		anim = GetComponent<Animator> ();
	
		AIEnemH = GetComponent<AIEnemyHit> ();
	
	}
	// Update is called once per frame
	void Update () {

	if(Civilian){
	
			if(!FollowObject )
			{
	
				if(GameObject.FindGameObjectWithTag("Prisoner"))
					FollowObject = GameObject.FindGameObjectWithTag("Prisoner");
			}
		}

		if (!police) {

			if (Input.GetMouseButtonDown (0)) {
		
				RaycastHit hit;
		
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		
				if (Physics.Raycast (ray, out hit)) {
			
					agent.SetDestination (hit.point);
				
				}
			}
		} else {
			if (FollowObject && !HS.isDead) {

				// Matches the agent's speed to the animation's movement speed so feet and motion
				// stay in step.
				agent.speed = anim.velocity.magnitude;
				// Uses its own height for the target, so LookAt only turns it around the vertical
				// axis.
				Vector3 FollowObjectPos = new Vector3 (FollowObject.transform.position.x, transform.position.y, FollowObject.transform.position.z);
				transform.LookAt (FollowObjectPos);
				agent.SetDestination (FollowObject.transform.position);
			}
		}

		if (FollowObject && !HS.isDead) {

			// The distance is measured in 3D, so a height difference can keep a target out of
			// range.
			if(Vector3.Distance(FollowObject.transform.position , this.gameObject.transform.position) <= agent.stoppingDistance){
				print ("Its in");
				if(FollowObject.name == "Gangster"){
				
					print ("IT IS GANGSTER");
				
				}
				anim.SetBool ("Walking" , false);
				anim.SetFloat("AxisY",0.0f);
				AIEnemH.Attack();
			}
			else{

				print ("Its out");
			

				anim.SetFloat("AxisY",1.0f);
				anim.SetBool ("Walking" , true);
			}
		
		}

		}

		IEnumerator wait(){
	
		yield return new WaitForSeconds(0.1f);
		anim.SetFloat("AxisY",1.0f);
		anim.SetBool ("Walking" , true);
	
		}
}
