/*
 * Spawns one enemy at each object tagged PrisonerPos. Awake gathers the spawn points, the player
 * and the chosen level. Start picks a default prefab, applies the level table and schedules one
 * delayed spawn coroutine per point. All coroutines resume after the same delay and run one after
 * another, and each takes the last point still unused through the shared TotalPositions counter.
 * Each spawn chooses a prefab from the point's name, sets AI flags from it, then instantiates and
 * tunes the enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GeneratePrisoners : MonoBehaviour {

	public GameObject Player;
	public GameObject[] policePrefabs;
	public GameObject prisoner;
	public int prisonersCount;
	public int levelNumber;
	bool prisonhasBat;
    bool hasShield;
	GameObject[] ReferenceObject;
	public enum GameLevel { Easy, Medium, Hard };
	public static GameLevel currentGameLevel;
	public GameLevel GL;
	public Text PrisonerCountText;

    [HideInInspector]
	public GameObject[] PrisPos;
	[HideInInspector]
	public int TotalPositions;
	int policeCount;
	bool isPoliceCreated;
	bool canCreatePolice;
	bool canNavAgentMove;
	bool canAIEnemyHit;
	Vector3 positionPrisoners;
	Quaternion rotationPrisoners;
	GameObject[] prefabCount;

	void Awake(){
		Player = GameObject.FindGameObjectWithTag("Player");
		PrisPos = GameObject.FindGameObjectsWithTag("PrisonerPos");
		TotalPositions = PrisPos.Length;
		// One enemy spawns per position; HealthScript's table overrides this on some levels.
		HealthScript.TotalEnemies = TotalPositions;
		 // Falls back to level 1 when no selection has been stored.
		 levelNumber = PlayerPrefs.GetInt ("LevelSelected", 1);
   
	}
	// Use this for initialization

	void Start () {
		ReferenceObject = new GameObject[3];
		HealthScript.prisonerDeathCount = 0;
		// Replaces the three-element array allocated just above with the search result.
		ReferenceObject = GameObject.FindGameObjectsWithTag ("PrisonerPosition");
		// Random starting prefab; each spawn overwrites it when the point's name matches a known
		// type.
		prisoner = policePrefabs [ Random.Range(0, policePrefabs.Length)];
		PrisonersPositions ();
		for (int k = 0; k < TotalPositions; k++) {
				// Random.Range(1.0f, 1.0f) always returns 1, so every spawn waits one second.
				StartCoroutine (GeneratePrisonersPrefab (k, Random.Range (1.0f, 1.0f)));
		}
		// prisonersCount keeps its Inspector value unless the level table below assigns one.
		PrisonerCountText.text = HealthScript.prisonerDeathCount + " / " + prisonersCount;
	

	}

	void SelectRandomAI() {
		// Range(0, 10) yields 0 to 9, so only 8 or 9 set both flags, a 2 in 10 chance.
		int chooseRandomInt = Random.Range (0, 10);
		if (chooseRandomInt > 7) {
			canAIEnemyHit = true;
			canNavAgentMove = true;
		}
		else {
			canAIEnemyHit = false;
			canNavAgentMove = false;
		}
		
	}
	void PrisonersPositions(){
		// The table applies only when the static difficulty is Medium; level 5 sets only the count
		// and keeps the earlier flags.
		if (currentGameLevel == GameLevel.Medium) {
			switch (levelNumber) {
			case 1:
				prisonersCount = 3;
				canAIEnemyHit  = false;
                canNavAgentMove = false;
                break;
			case 2:
                    prisonersCount = 6;				
					canAIEnemyHit = false;
                    canNavAgentMove = false;
                break;
			case 3:
				prisonersCount = 6;
				canAIEnemyHit = false;
                canNavAgentMove = false;
                break;
			case 4:
				prisonersCount = 3;
				canAIEnemyHit = false;
				canNavAgentMove = false;
				break;
			case 5:
				prisonersCount = 6;
				break;
                case 6:
                    prisonersCount = 4;
                    canNavAgentMove = true;
                    canAIEnemyHit = true;
                    prisonhasBat = true;
                break;
                case 7:
                    prisonersCount = 7;
                    canNavAgentMove = true;
		            canAIEnemyHit = true;
                break;
                case 8:
                    prisonersCount = 4;
                    canNavAgentMove = true;
                    canAIEnemyHit = true;
					prisonhasBat = true;
                break;
                case 9:
                    prisonersCount = 6;
                    canNavAgentMove = true;
                    canAIEnemyHit = true;
                    prisonhasBat = true;
                    hasShield = false;
                    
                break;
                case 10:
                    prisonersCount = 3;
                    canNavAgentMove = true;
                    canAIEnemyHit = true;
					prisonhasBat = true;


                break;
			default :
				break;
                	}
        }
	}

	public IEnumerator GeneratePrisonersPrefab(int PrefabIndex,float time){
		yield return new WaitForSeconds (time);

		// Requires an object named Audios with a child named Buzzer; the buzzer starts only if it
		// is not already playing, so spawns that resume in the same frame share one sound.
		if (!GameObject.Find ("Audios").transform.FindChild ("Buzzer").GetComponent<AudioSource> ().isPlaying) {
			GameObject.Find ("Audios").transform.FindChild ("Buzzer").GetComponent<AudioSource> ().Play ();
		}
		// Name checks run in order and pick prefab index 0 to 3, so policePrefabs needs four
		// entries; a name with both Guard and Female uses index 0.
		if (PrisPos [TotalPositions - 1].name.Contains ("Guard")) {
			prisoner = policePrefabs [0];
		} else if (PrisPos [TotalPositions - 1].name.Contains ("Male1")) {
			prisoner = policePrefabs [1];
		} else if (PrisPos [TotalPositions - 1].name.Contains ("Male2")) {
			prisoner = policePrefabs [2];
		} else if (PrisPos [TotalPositions - 1].name.Contains ("Female")) {
			prisoner = policePrefabs [3];
		} else {
			print ("name thik nahi hain objects k");
		}

        // Runs again for each spawn; the AI flags it sets are replaced straight after by the name
        // check.
        PrisonersPositions();

		// A point name containing AI sets both flags; any other name clears both.
		if (PrisPos [TotalPositions - 1].name.Contains ("AI")) {
			print ("IOnTher");
          canAIEnemyHit = true;
          canNavAgentMove = true;
        }
        else {
            canAIEnemyHit = false;
            canNavAgentMove = false;
        }

		if (hasShield) {
			Player.GetComponent<ActiveWeapon> ().ShowShield ();
		}
		positionPrisoners = PrisPos[TotalPositions - 1].transform.position;
		rotationPrisoners = PrisPos[TotalPositions - 1].transform.rotation;
		// Uses up the point: with 5 points, the spawns take indices 4, 3, 2, 1, 0 in turn.
		TotalPositions--;
		prefabCount = new GameObject[prisonersCount];
		GameObject Police = Instantiate (prisoner, positionPrisoners, rotationPrisoners) as GameObject;
		Police.SetActive (true);
		// Every spawned enemy gets a 2.5 second attack cooldown and agent speed 4, replacing the
		// prefab's values.
		Police.GetComponent<AIEnemyHit> ().attackCoolDown = 2.5f;
		Police.GetComponent<NavMeshAgent> ().speed = 4f;

		// prisonhasBat is set only by Medium levels 6, 8, 9 and 10 and is never cleared here.
		if (prisonhasBat) {
			Police.GetComponent<ActiveWeapon> ().ChangeEnemyWeaponState ();
		}
	 }


}
