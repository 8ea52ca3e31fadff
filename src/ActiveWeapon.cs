/*
 * Switches a character between hand hitboxes and a held weapon, driven by the animator's "Sword"
 * bool. For the Player, Update turns the hand colliders and their WeaponHit on when Sword is
 * false, and the bat's when it is true. Enemies call ChangeEnemyWeaponState to show the bat and
 * drop their hand hitboxes for good. SelectedWeapon swaps which weapon and holster objects
 * BatWeapon points to and passes them on to HeroCtrl.
 */
using UnityEngine;



public class ActiveWeapon : MonoBehaviour {

	bool isPlayer = false;
	bool isWeaponActive = false;

	Animator anim;

	public GameObject BatWeapon ;
	public GameObject BatWeaponHolster;
	bool hasBAT;

	public GameObject[] handColliders;
	public GameObject Shield;

	public bool isShieldActive ;

	public GameObject[] playerWeapons;

	public GameObject[] playerWeaponHolsters;

	void Awake(){

		anim = GetComponent<Animator>();

		if (this.gameObject.tag=="Player") {
			isPlayer = true;		
		}
		else
		{
			isPlayer = false;
		}

	}

	// Update is called once per frame
	void Update () {

		if (this.gameObject.tag=="Player") {
			foreach (GameObject a in handColliders) {
				// Hands and bat get opposite states each frame, so exactly one set of hitboxes is
				// live for the player.
				a.GetComponent<Collider>().enabled = !anim.GetBool("Sword");
				a.GetComponent<WeaponHit>().enabled = !anim.GetBool("Sword");
			}
		
			BatWeapon.GetComponent<Collider>().enabled  = anim.GetBool("Sword");
			BatWeapon.GetComponent<WeaponHit>().enabled  = anim.GetBool("Sword");
			isWeaponActive = !isWeaponActive;

		}


	}

	/// <summary>
	/// Sets "Sword" so the animator plays armed moves, and disables the hands' CapsuleColliders
	/// specifically rather than any Collider.
	/// </summary>
	public void ChangeEnemyWeaponState(){

		BatWeapon.SetActive(true);
		anim.SetBool ("Sword", true);
		isWeaponActive = !isWeaponActive;

		foreach(GameObject a in handColliders){

			a.GetComponent<CapsuleCollider>().enabled = false;
			a.GetComponent<WeaponHit>().enabled = false;
		}


	}
	/// <summary>
	/// The hands take the current isWeaponActive, the bat takes its opposite, and then the flag
	/// flips. Calling this twice therefore returns the hitboxes to where they started.
	/// </summary>
	public void ChangePlayerWeaponState(){

		foreach (GameObject a in handColliders) {
			a.GetComponent<CapsuleCollider>().enabled = isWeaponActive;
			a.GetComponent<WeaponHit>().enabled = isWeaponActive;
		
		}

		BatWeapon.GetComponent<Collider>().enabled = !isWeaponActive;
		BatWeapon.GetComponent<WeaponHit>().enabled = !isWeaponActive;
		isWeaponActive = !isWeaponActive;
	}

	public void ShowShield(){

		Shield.SetActive(true);

	}

	public void ShowWeapon(){
	
		BatWeaponHolster.GetComponent<MeshRenderer>().enabled = true;
	
	}

	/// <summary>
	/// The index is 1-based: index 1 picks element 0. An index of 0, or one above the array length,
	/// throws IndexOutOfRangeException.
	/// </summary>
	public void SelectedWeapon(int index){
			BatWeapon = playerWeapons[index-1];
			BatWeaponHolster = playerWeaponHolsters[index-1];
		this.gameObject.GetComponent<HeroCtrl>().weapons.sword_Hand = BatWeapon;
		this.gameObject.GetComponent<HeroCtrl>().weapons.sword_Holster = BatWeaponHolster;
	}
	
}
