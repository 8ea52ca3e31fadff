/*
 * Drives a fleeing enemy. On the first frame it starts the run animation, then each frame it faces
 * the current waypoint until it escapes or is caught. Trigger contacts with tagged objects advance
 * the waypoint index or set escaped. The public caught flag is only read here. Once caught, the
 * enemy freezes its physics, plays its audio and starts the fall animation once, and on two scene
 * indices a camera object is shown after a delay.
 */
using UnityEngine;
using System.Collections;

public class EnemyRunMechAnim : MonoBehaviour {

    public GameObject cam;

	public bool caught = false;
	public bool fell = false;
	public bool startedRunning=false;
	public bool escaped = false;
	
	public Transform[] waypoints;
	public int previousTargetNumber=0;
	public int curretTargetNumber=0;
	
	private Transform _transform;
	private Animator animator;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		caught = false;
		fell = false;
		startedRunning = false;
		
		previousTargetNumber = 0;
		curretTargetNumber = 0;
		
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Only the escape behaviour runs each frame, at run speed 5.
		EscapeRun();
	}
	
	//run normally until caught
	void RandomRun(){
		if(!startedRunning){
			animator.SetBool("Walking", true);
			animator.SetFloat("Speed", 3.0f);
			startedRunning = true;
		}
		
		if(!caught){
			if(!escaped){
				_transform.LookAt(waypoints[curretTargetNumber]);
			}else{
				//run into the sunset
			}
			
		}else{
			GetComponent<AudioSource> ().enabled = true;
			animator.SetBool("Fall", true);
		}
	}
	
	//run away after escape
	void EscapeRun(){
		if(!startedRunning){
			animator.SetBool("Walking", true);
			animator.SetFloat("Speed", 5.0f);
			startedRunning = true;
		}
		
		if(!caught){
			if(!escaped){
				_transform.LookAt(waypoints[curretTargetNumber]);
			}else{
				//run into the sunset
			}
			
		}else{

			// The fell flag makes the freeze, sound and fall animation happen once, although this
			// branch runs every frame while caught.
			if(!fell){

				GetComponent<Rigidbody>().isKinematic = true;
				if (GetComponent<AudioSource> ()) {
					GetComponent<AudioSource> ().Play ();

				}

				animator.SetBool("Fall", true);
				fell = true;
			}

            // Checks build scene indices 2 and 5, and a new coroutine starts on every frame this
            // branch runs; each one activates cam two seconds after it starts.
            if (Application.loadedLevel == 2 || Application.loadedLevel == 5) {
                StartCoroutine(ThiefCaughtCam());
            }
		}
	}

    IEnumerator ThiefCaughtCam() {
        yield return new WaitForSeconds(2f);
        cam.SetActive(true);
    }


    void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.CompareTag("Waypoint"))
		{
			// Waypoint hits advance the index and wrap: with 4 waypoints, index 3 goes back to 0.
			if (curretTargetNumber < waypoints.Length-1) {
				curretTargetNumber++;
			} 
			else {
				curretTargetNumber=0;
			}
		}
		if(col.gameObject.CompareTag("LastWaypoint"))
		{
			// Disabling the collider makes this trigger count only once; the index is incremented
			// without the wrap check used above.
			col.gameObject.GetComponent<Collider>().enabled=false;
			curretTargetNumber++;
		}
		if(col.gameObject.CompareTag("EscapePoint"))
		{
			col.gameObject.GetComponent<Collider>().enabled=false;
			escaped=true;
		}
	}
}
