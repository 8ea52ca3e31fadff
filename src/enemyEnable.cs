/*
 * Fills GeneratePrisoners' position list from PrisonerPos-tagged objects, then starts four of its
 * spawn coroutines for indexes 0 to 3, each with a random float from 0.5 to 1.
 */
using UnityEngine;

public class enemyEnable : MonoBehaviour {

	GameObject[] PrisPos;
	GeneratePrisoners gps;

	void Start () 
	{
		gps = FindObjectOfType<GeneratePrisoners>();
		gps.PrisPos = GameObject.FindGameObjectsWithTag ("PrisonerPos");
		gps.TotalPositions = gps.PrisPos.Length;

		for (int i = 0; i < 4; i++) {
			StartCoroutine (gps.GeneratePrisonersPrefab (i, Random.Range (0.5f, 1)));
		}
	}

	// Update is called once per frame
	void Update () 
	{
		
	}
}
