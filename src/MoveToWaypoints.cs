using UnityEngine;

/// <summary>
/// Walks a roaming prisoner through its waypoints in a loop until it is disabled.
/// </summary>
public class MoveToWaypoints : MonoBehaviour {

	public Transform[] waypoints;
	public float speed = 1.5f;
	int current;

	void OnEnable () {
		GetComponent<Animator> ().SetBool ("Walking", true);
	}

	void OnDisable () {
		GetComponent<Animator> ().SetBool ("Walking", false);
	}

	void Update () {
		Vector3 target = waypoints [current].position;
		transform.LookAt (new Vector3 (target.x, transform.position.y, target.z));
		transform.position = Vector3.MoveTowards (transform.position, target, speed * Time.deltaTime);
		if (Vector3.Distance (transform.position, target) < 0.1f) {
			current = (current + 1) % waypoints.Length;
		}
	}
}
