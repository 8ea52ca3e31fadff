/*
 * Drives a scripted runner. It detaches from its parent, waits six seconds, then starts the Run
 * animation and turns to face Target every frame; root motion is enabled 1.5 seconds later.
 * Touching an AnimTag trigger stops the turning and switches to Climb. A Flag trigger starts Jump,
 * and one second later UIController_Sniper shows level failed. AnimTag does the same only in
 * Level8.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SniperEnemyRun : MonoBehaviour {

	bool isDone;
	public Transform Target;
	public float yfactor = 0.000001f;

	void Start () 
	{
		transform.parent = null;
		// Starting true keeps Update from turning toward Target during the six-second wait.
		isDone = true;
		StartCoroutine (rukJa ());
	}

	IEnumerator rukJa()
	{
		yield return new WaitForSeconds (6);
		GetComponent<Animator> ().SetBool ("Run",true);
		isDone = false;
		yield return new WaitForSeconds (1.5f);
		GetComponent<Animator> ().applyRootMotion = true;
	}

	// Update is called once per frame
	void Update () 
	{
		if (!isDone) 
		{
			transform.LookAt (Target);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag=="AnimTag") 
		{
			isDone = true;
			GetComponent<Animator> ().SetBool ("Climb",true);
			GetComponent<Animator> ().SetBool ("Run",false);

			if (Application.loadedLevelName == "Level8") 
			{
				StartCoroutine (wait ());
			}
		}

		else if (col.tag == "Flag") 
		{
			StartCoroutine (wait());
			GetComponent<Animator> ().SetBool ("Jump",true);
		}
	}

	IEnumerator wait()
	{
		yield return new WaitForSeconds (1);
	FindObjectOfType<UIController_Sniper> ().ShowLevelFailed ();
	}
}
