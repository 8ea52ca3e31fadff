using UnityEngine;
using UnityEngine.UI;

public class CoinsText : MonoBehaviour {

	// Use this for initialization
	Text coinsText;
	void Start () {
		coinsText = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Reread every frame so any change to Coins shows at once.
		coinsText.text = PlayerPrefs.GetInt ("Coins",0) + "";
	}
}
