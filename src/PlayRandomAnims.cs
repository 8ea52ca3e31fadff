/*
 * Every eight seconds, starting after one, fires Animator trigger "1" or "2" at random.
 */
using UnityEngine;

public class PlayRandomAnims : MonoBehaviour {

	void Start () 
	{
		InvokeRepeating("AnimMethod",1f,8f);
	}

	void AnimMethod()
	{
		int rand = Random.Range (1,3);

		GetComponent<Animator> ().SetTrigger(rand.ToString());
	}
}
