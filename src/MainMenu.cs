using UnityEngine;

public class MainMenu : MonoBehaviour {

	// Set by the level and shop screens before loading scene 0, so the menu knows the player came
	// back from the game.
	public static bool backFromGame;
}
