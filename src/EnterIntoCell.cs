/*
 * Opens all "CellDoor" doors when the player enters this trigger and closes them when the player
 * leaves, by playing one door animation forward or backward. On level 8, entering also starts a
 * delayed chase: three seconds later the "Gangster" object's NavAgentMove is enabled and set to
 * follow "Player".
 */
using UnityEngine;
using System.Collections;

public class EnterIntoCell : MonoBehaviour {
	
	GeneratePrisoners GPrisoner;

	// Use this for initialization
	void Start () {
		GPrisoner = GameObject.Find ("generatePrisons").GetComponent<GeneratePrisoners> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player") {
			foreach(GameObject cellDoors in GameObject.FindGameObjectsWithTag ("CellDoor")){
				cellDoors.GetComponent<Animation>()["New AnimationCellDoor"].speed=1;
				cellDoors.GetComponent<Animation>().Play();
			}
			if(GPrisoner.levelNumber == 8){
				StartCoroutine (GangsterEnable());
			}
		}
	}

	void OnTriggerExit(Collider col){
		if (col.tag == "Player") {
			foreach(GameObject cellDoors in GameObject.FindGameObjectsWithTag ("CellDoor")){
				cellDoors.GetComponent<Animation>()["New AnimationCellDoor"].speed=-1;
				// Reverse playback has to start from the clip's end, so speed -1 with time set to
				// length plays the opening in reverse and shuts the doors.
				cellDoors.GetComponent<Animation>()["New AnimationCellDoor"].time= cellDoors.GetComponent<Animation>()["New AnimationCellDoor"].length;
				cellDoors.GetComponent<Animation>().Play();
			}
		}
	}

	IEnumerator GangsterEnable(){
				yield return new WaitForSeconds (3);
				GameObject.Find ("Gangster").GetComponent<NavAgentMove> ().enabled = true;
				GameObject.Find ("Gangster").GetComponent<NavAgentMove>().FollowObject = GameObject.Find("Player"); 
		}
}
