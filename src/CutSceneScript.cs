/*
 * Animation-event handler that shows the fade object and hides this object's parent.
 */
using UnityEngine;

public class CutSceneScript : MonoBehaviour {
	public GameObject FadeObj;

	public void OnAnimEnd()
	{
		FadeObj.SetActive (true);
		gameObject.transform.parent.gameObject.SetActive (false);
	}
}
