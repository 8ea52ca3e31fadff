using UnityEngine;

/// <summary>
/// isHitting mirrors the Animator's Attack1 flag every frame, overwriting writes made elsewhere.
/// </summary>
public class IsHittingScript : MonoBehaviour {


	public bool isHitting;

	// Update is called once per frame
	void Update () {
	
		if (GetComponent<Animator>().GetBool("Attack1")) {
		
			isHitting = true;
		}
		else{
		
			isHitting = false;
		}
	}
}
