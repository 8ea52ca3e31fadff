/*
 * Tracks health for the player, the partner and prisoners. It picks MaxHealth and hits-to-die from
 * the object's tag, the difficulty and the loaded level index. Damage shows as a shrinking bar for
 * Prisoner and Partner and as a slider for the Player. Death runs PrisonerDeath, which bumps the
 * shared static death counters; those counters decide level success or failure, and
 * callGameComplete and callGameOver reset them to zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HealthScript : MonoBehaviour {

	Animator anim ;
	public GameObject Bar;

	float maxBarScale;

	public float MaxHealth = 100.0f ;

	public float currentHealth= 100.0f;

	public bool isDead;
	public bool isCivilian;
	public GameObject MoneyStack;
	GameObject Player ;
	Vector3 stackPos;
	public int noOfHitstoDie;
	/// <summary>
	/// These statics are shared by all instances. GeneratePrisoners sets them when a level starts,
	/// and success or failure resets the death counts.
	/// </summary>
	public static int TotalEnemies = 0;

	int levelNumber = 1 ;
	bool firstHit ;
	public Slider PlayerSlider;
	bool isHit;
	float decValue;

	public static int prisonerDeathCount;
	public static int PoliceDeathCount ;

	// Use this for initialization
	void Start () {

		// This runs before SetValueToDecreaseWRTLevels below, so the Medium table is the one that
		// call reads.
		GeneratePrisoners.currentGameLevel = GeneratePrisoners.GameLevel.Medium;
		firstHit = true;
		// This is the scene's build index. Index 0, or any level above 15, hits the default cases
		// and keeps the Inspector values.
		levelNumber = Application.loadedLevel ;
		anim = GetComponent<Animator> ();
		SetValueToDecreaseWRTLevels ();
		// Set after the table lookup so health starts full at the level's MaxHealth.
		currentHealth = MaxHealth;
		// Full bar height. DecreaseHealth uses it to turn damage into bar shrink.
		maxBarScale = Bar.transform.localScale.y;
		if (this.gameObject.tag != "Player") {
			SetScaleOfBar ();
		}
		Player = GameObject.FindGameObjectWithTag ("Player");
	}
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Player is fixed at 100 health and 30 hits, and Partner at 90 and 3. Any other tag reads the
	/// difficulty and level tables. Afterwards the counter text is refreshed, so the last instance
	/// to start sets what the counter shows.
	/// </summary>
	void SetValueToDecreaseWRTLevels(){

		if (this.gameObject.tag == "Player") {
		MaxHealth = 100.0f;
			noOfHitstoDie = 30;
		}
		else if(this.gameObject.tag == "Partner"){
		noOfHitstoDie = 3;
		MaxHealth = 90.0f;
		}
		else{//for PRISONER SET
			print("CURRENT MODE"+GeneratePrisoners .currentGameLevel+"CURRENT LEVEL NUM: "+levelNumber);


			//--------------------EASY MODE----------------------------------------
			if(GeneratePrisoners.currentGameLevel == GeneratePrisoners.GameLevel.Easy){
			switch (levelNumber) {
			case 1: 
				noOfHitstoDie = 2;
				MaxHealth = 70.0f;
				break;
			case 2: 
				noOfHitstoDie = 3;
				MaxHealth = 90.0f;
				break;
			case 3: 
				noOfHitstoDie = 3;
				MaxHealth = 90.0f;
				break;
			case 4: 
				noOfHitstoDie = 3;
				MaxHealth = 100.0f;
				break;
			case 5: 
				noOfHitstoDie = 3;
				MaxHealth = 110.0f;
				break;
			case 6: 
				noOfHitstoDie = 3;
				MaxHealth = 110.0f;
				break;
			case 7: 
				noOfHitstoDie = 3;
				MaxHealth = 120.0f;
				break;
			case 8: 
				noOfHitstoDie = 3;
				MaxHealth = 120.0f;
				break;
			case 9: 
				noOfHitstoDie = 3;
				MaxHealth = 130.0f;
				break;
			case 10: 
				noOfHitstoDie = 3;
				MaxHealth = 160.0f;
				break;
			case 11: 
				noOfHitstoDie = 3;
				MaxHealth = 165.0f;
				break;
			case 12: 
				noOfHitstoDie = 3;
				MaxHealth = 150.0f;
				break;
			case 13: 
				noOfHitstoDie = 3;
				MaxHealth = 150.0f;
				break;
			case 14:
				noOfHitstoDie = 3;
				MaxHealth = 160.0f; 
				break;
			case 15: 
				noOfHitstoDie = 3;
				MaxHealth = 160.0f;
				break;


			default:
				
				break;
			}



			//--------------------MEDIUM MODE----------------------------------------
		}else if(GeneratePrisoners.currentGameLevel == GeneratePrisoners.GameLevel.Medium){
			// Example: level 3 on Medium gives 3 hits to die, 120 MaxHealth and a target of 3
			// kills.
			switch (levelNumber) {
			case 1: 
				noOfHitstoDie = 2;
				MaxHealth = 110.0f;
				break;
			case 2: 
				noOfHitstoDie = 3;
				MaxHealth = 110.0f;
				// Only some levels set TotalEnemies. The others keep the spawn count that
				// GeneratePrisoners set.
				TotalEnemies = 5;
				break;
			case 3: 
				noOfHitstoDie = 3;
				MaxHealth = 120.0f;
				TotalEnemies = 3;
				break;
			case 4: 
				noOfHitstoDie = 3;
				MaxHealth = 120.0f;
				break;
			case 5: 
				noOfHitstoDie = 3;
				MaxHealth = 130.0f;
				break;
			case 6: 
				noOfHitstoDie = 3;
				MaxHealth = 130.0f;
				TotalEnemies = 2;
				break;
			case 7: 
				noOfHitstoDie = 3;
				MaxHealth = 140.0f;
				break;
			case 8: 
				noOfHitstoDie = 3;
				MaxHealth = 140.0f;
				break;
			case 9: 
				noOfHitstoDie = 1;
				MaxHealth = 140.0f;
				TotalEnemies = 7;
				break;
			case 10: 
				noOfHitstoDie = 3;
				MaxHealth = 150.0f;
				break;
			case 11: 
				noOfHitstoDie = 3;
				MaxHealth = 140.0f;
				break;
			case 12: 
				noOfHitstoDie = 3;
				MaxHealth = 150.0f;
				break;
			case 13: 
				noOfHitstoDie = 3;
				MaxHealth = 150.0f;
				break;
			case 14:
				noOfHitstoDie = 3;
				MaxHealth = 150.0f; 
				break;
			case 15: 
				noOfHitstoDie = 3;
				MaxHealth = 160.0f;
				break;
			
			default:
				
				break;
			}
			//--------------------HARD MODE----------------------------------------
		}else if(GeneratePrisoners.currentGameLevel == GeneratePrisoners.GameLevel.Hard){
			switch (levelNumber) {
			case 1: 
				noOfHitstoDie = 2;
				MaxHealth = 120.0f;
				break;
			case 2: 
				noOfHitstoDie = 3;
				MaxHealth = 130.0f;
				break;
			case 3: 
				noOfHitstoDie = 3;
				MaxHealth = 130.0f;
				break;
			case 4: 
				noOfHitstoDie = 3;
				MaxHealth = 130.0f;
				break;
			case 5: 
				noOfHitstoDie = 3;
				MaxHealth = 140.0f;
				break;
			case 6: 
				noOfHitstoDie = 3;
				MaxHealth = 150.0f;
				break;
			case 7: 
				noOfHitstoDie = 3;
				MaxHealth = 150.0f;
				break;
			case 8: 
				noOfHitstoDie = 3;
				MaxHealth = 150.0f;
				break;
			case 9: 
				noOfHitstoDie = 1;
				MaxHealth = 150.0f;
				break;
			case 10: 
				noOfHitstoDie = 2;
				MaxHealth = 160.0f;
				break;
			case 11: 
				noOfHitstoDie = 3;
				MaxHealth = 150.0f;
				break;
			case 12: 
				noOfHitstoDie = 3;
				MaxHealth = 150.0f;
				break;
			case 13: 
				noOfHitstoDie = 3;
				MaxHealth = 160.0f;
				break;
			case 14:
				noOfHitstoDie = 3;
				MaxHealth = 170.0f; 
				break;
			case 15: 
				noOfHitstoDie = 3;
				MaxHealth = 180.0f;
				break;
			
			default:
				
				break;
			}

		}
		

		}//for player check

		// Displays kills against the target, for example "0 / 3" on Medium level 3.
		if (UIManager.FindObjectOfType<UIManager>().prisonerCounterText) {
		UIManager.FindObjectOfType<UIManager>().prisonerCounterText.GetComponent<Text>().text = prisonerDeathCount + " / " + TotalEnemies;
		}
	}

	void OnCollisionEnter (Collision col){

		
	}

	/// <summary>
	/// currentHealth always drops, but for Prisoner and Partner death is judged by the bar scale,
	/// not by currentHealth. Tags other than Prisoner, Partner and Player only lose health and play
	/// the hit animation.
	/// </summary>
	public void DecreaseHealth(float value){

		currentHealth -= value ;

		PlayHitAnimation ();

		print ("Decresing "+this.gameObject.tag);

		if (this.gameObject.tag == "Prisoner" || this.gameObject.tag == "Partner") {
			// Death starts on the hit after the bar has reached zero. The isDead check stops a
			// second death coroutine from starting on later hits.
			if (Bar.transform.localScale.y <= 0.0f) {

					if (this.gameObject.tag == "Player") {
					if(!isDead)
						StartCoroutine (PrisonerDeath ());
					} else {
					if(!isDead)
						StartCoroutine (PrisonerDeath ());
					}

			} 
			else {
				// The first hit reveals the bar's parent and turns on chasing and attacking. It
				// also turns off root motion so the NavMeshAgent controls movement.
				if(firstHit){
				Bar.transform.parent.gameObject.SetActive(true);
				GetComponent<NavAgentMove>().enabled = true;
				GetComponent<AIEnemyHit>().enabled = true;
				anim.applyRootMotion = false;
					firstHit = false;
				}
				// Example: value 10, MaxHealth 110 and maxBarScale 1 give a shrink of about 0.091.
				decValue = value / MaxHealth*maxBarScale;
				if (Bar.transform.localScale.y-decValue<0) {
					// Clamped so the bar lands exactly on 0 instead of going negative.
					decValue = Bar.transform.localScale.y;
				}
				Bar.transform.localScale = new Vector3 (Bar.transform.localScale.x, Bar.transform.localScale.y - decValue, Bar.transform.localScale.z);
			}
		} 
		else if (this.gameObject.tag =="Player"){

				// Example: MaxHealth 100 after 30 damage gives a slider value of 0.7.
				PlayerSlider.value = currentHealth/MaxHealth;
				if (PlayerSlider.value <= 0.0f) {
					if(!isDead)
						StartCoroutine (PrisonerDeath ());
					}
				else
					PlayerSlider.value = currentHealth/MaxHealth;
		}

			// isHit is per instance, so on level 4 only the first hit on each object schedules
			// EnableAttacking.
			if (levelNumber == 4 && !isHit) {
			isHit = true;
			StartCoroutine(EnableAttacking ());

			}
	}

	void SetScaleOfBar(){

		// DecreaseHealth recomputes decValue before it uses it.
		decValue = Bar.transform.localScale.y / noOfHitstoDie;
	}

	public void PlayHitAnimation(){
	
		anim.SetBool("GettingHit",true);
		// Each hit starts its own 0.7-second timer. The earliest timer to finish clears
		// "GettingHit", even if a later hit is still pending.
		StartCoroutine("DisableHitAnimation");

	}

	/// <summary>
	/// Setting "PersonDead" also makes AIEnemyHit.Attack return early for any fighter targeting
	/// this object.
	/// </summary>
	IEnumerator PrisonerDeath(){
	isDead = true;
		anim.SetBool("PersonDead",true);


		if (this.gameObject.tag == "Player") {
			print ("TIME SCALE CHANGED");
			// WaitForSeconds runs on scaled time. At 0.3 the 3-second wait below lasts about 10
			// real seconds for the Player.
			Time.timeScale = 0.3f;
			GameObject.Find("UIManager").GetComponent<UIManager>().GameplayUI.SetActive(false);
			GameObject.Find("HeroUIController").GetComponent<HeroUIController>().Attack1Up();
			GameObject.Find("HeroUIController").GetComponent<HeroUIController>().AttackWeaponUp();
			Camera.main.gameObject.SetActive(false);
			Player.transform.FindChild("EndCam").GetComponent<Camera>().enabled = true;
			Player.transform.FindChild("EndCam").GetComponent<MonoBehaviour>().enabled = true;
		}

		// Disabling the collider right away stops further hits during the death animation.
		if(this.gameObject.GetComponent<CapsuleCollider>() && this.gameObject.tag != "Player"){

			this.gameObject.GetComponent<CapsuleCollider>().enabled = false;
		}

		yield return new  WaitForSeconds(3.0f);


		if (this.gameObject.tag != "Player") {
			this.gameObject.GetComponent<AIEnemyHit> ().enabled = false;
			// Civilians count toward PoliceDeathCount and everyone else toward prisonerDeathCount.
			if(!isCivilian)
				prisonerDeathCount ++ ;
			else if(isCivilian)
				PoliceDeathCount ++ ;

			if(UIManager.FindObjectOfType<UIManager>().prisonerCounterText){
				UIManager.FindObjectOfType<UIManager>().prisonerCounterText.GetComponent<Text>().text = prisonerDeathCount + " / " + TotalEnemies;
			}
			// Destroy takes effect at the end of the frame, so the outcome checks below still run
			// for this object.
			Destroy (this.gameObject);
			
		}

	
		if(this.gameObject.tag == "Player"){
			
			callGameOver();
		}

		else if(this.gameObject.tag == "Partner" && PoliceDeathCount == 3){
			
			callGameOver();
		}

		else if(prisonerDeathCount >= TotalEnemies){
		
			print("Coming");
			GameObject.Find("HeroUIController").GetComponent<HeroUIController>().Attack1Up();
			GameObject.Find("HeroUIController").GetComponent<HeroUIController>().AttackWeaponUp();
			callGameComplete();
		}
	}

	void callGameComplete(){
		print("LEVELSUCCESS");
		// The counters are static, so they are reset here or the next level would start with old
		// kills.
		prisonerDeathCount = 0 ;
		PoliceDeathCount = 0 ;
		StopPrisonersAttacking();
		GameObject.Find("UIManager").GetComponent<UIManager>().ShowLevelSuccess();
		
	}
	
	void callGameOver(){
		prisonerDeathCount = 0 ;
		PoliceDeathCount = 0 ;
		StopPrisonersAttacking();
		GameObject.Find("Audios").transform.FindChild("LevelFailSound").GetComponent<AudioSource>().Play();
		GameObject.Find("UIManager").GetComponent<UIManager>().ShowLevelFail();
	}

	/// <summary>
	/// Two seconds after the first hit, turns on NavAgentMove for every object currently tagged
	/// Prisoner.
	/// </summary>
	IEnumerator EnableAttacking(){
	
		yield return new WaitForSeconds (2.0f);

		foreach (GameObject a in GameObject.FindGameObjectsWithTag("Prisoner")) {
			if(a.GetComponent<NavAgentMove>()){
				a.GetComponent<NavAgentMove>().enabled = true;
			}
				
		}
	}

	void StopPrisonersAttacking(){

		// The player's Animator is disabled only if the Player object also has HeroCtrl.
		if(GameObject.FindGameObjectWithTag("Player").GetComponent<HeroCtrl>()){
			GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().enabled = false;
		}
		foreach (GameObject a in GameObject.FindGameObjectsWithTag("Prisoner")) {

			// Assumes every Prisoner-tagged object has AIEnemyHit.
			a.GetComponent<AIEnemyHit>().enabled = false;
		}
	}


	IEnumerator DisableHitAnimation(){
	
		yield return new WaitForSeconds(0.7f);
		anim.SetBool("GettingHit",false);
	}
	
}
