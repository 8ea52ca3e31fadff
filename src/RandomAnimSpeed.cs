using UnityEngine;

public class RandomAnimSpeed : MonoBehaviour 
{
	void Start () 
	{
		// Each NPC gets a fixed speed from 0.8 to 1.0, so shared animations drift apart.
		float rand = Random.Range (0.8f,1.0f);
		GetComponent<Animator> ().speed = rand;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
