using UnityEngine;

/// <summary>
/// Holds particle, sound and blood effect references set in the Inspector. It has no behaviour.
/// </summary>
public class AssignPArticleList : MonoBehaviour {

	public GameObject[] particlesList;
	public AudioClip[] soundList;


	public GameObject bloodParticle;

	public AudioSource HitSound;

	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	
	}
}
