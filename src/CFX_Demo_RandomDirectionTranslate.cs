/*
 * Moves the object each frame along a direction fixed at start, optionally adding gravity as
 * another translation in local space.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {
	
	public bool gravity;
	private Vector3 dir;
	public float speed = 30f;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	
	void Start () {
		dir = new Vector3(Random.Range(0f,360f), Random.Range(0f,360f), Random.Range(0f,360f)).normalized;
		// Scaling by axis zeroes the components where axis is zero; the default keeps only Z.
		dir.Scale(axis);
		dir += baseDir;
	}
	
	void Update () {
		transform.Translate(dir * speed * Time.deltaTime);
		if( gravity ) {
			transform.Translate(Physics.gravity * Time.deltaTime);
		}
	}
	
}
