using UnityEngine;

public class RandomIdleAnim : MonoBehaviour {



		int lastIndex = 1;
		float currentTime = 5;
		// Use this for initialization
		void Start () {
	
		}

		// Update is called once per frame
		void FixedUpdate () {
			// About every 10 seconds this clears the current RandomIdle flag and sets one of
			// RandomIdle0 to RandomIdle4. The first switch comes after about 5 seconds.
			if (currentTime <= 10) {
				currentTime += Time.fixedDeltaTime;
			} else {
				currentTime = 0;
				gameObject.GetComponent<Animator> ().SetBool ("RandomIdle" + lastIndex, false);

				lastIndex = Random.Range (0, 5);

				gameObject.GetComponent<Animator> ().SetBool ("RandomIdle" + lastIndex, true);
			}
		}
	}
