/*
 * Every frame turns this object toward the GameManager's EndPoint transform, which is looked up
 * once in Start.
 */
using UnityEngine;

public class ArrowLookAt : MonoBehaviour {

    GameManager GM;

    Transform Target;
	
	void Start () {
        GM = FindObjectOfType<GameManager>().GetComponent<GameManager>();

        Target = GM.EndPoint.transform; 
	}
	
	void Update () {

        transform.LookAt(Target);
	}
}
