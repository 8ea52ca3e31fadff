using UnityEngine;

/// <summary>
/// Holds the level goal that the arrow points to.
/// </summary>
public class GameManager : MonoBehaviour {

	public GameObject EndPoint;
}
