using UnityEngine;

public class PolicePrefatHit : MonoBehaviour {

	GameObject FollowObject;

	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Sets a non-player target and enables chasing. A target tagged Player is ignored.
	/// </summary>
	public void StartHit(GameObject followObj){


		if (followObj.tag != "Player") {
			GetComponent<NavAgentMove>().FollowObject = followObj ;
			GetComponent<NavAgentMove>().enabled = true;
		}
	}
}
