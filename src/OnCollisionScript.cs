using UnityEngine;

public class OnCollisionScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only logs each collision this object enters. It has no other effect.
	/// </summary>
	void OnCollisionEnter(Collision colObj){
		print ("COLLISION");
	
	}
}
