/*
 * Wakes a parent character when a matching collider enters this child trigger. Children tagged
 * Partner react only to Prisoner colliders, and other children react to Player or Partner. In the
 * usual case the parent's NavAgentMove is enabled and set to follow the entering object, and its
 * AIEnemyHit is enabled. A roaming parent that meets the player instead stops in place, faces the
 * player and starts its fight animation.
 */
using UnityEngine;

public class EnableMovementPrisoner : MonoBehaviour {

    GameObject OwnParent;
    public bool isRoaming;
	
	void Start () {
        // The parent is cached once, and every component changed below is read from it, so this
        // trigger must sit directly under the character it controls.
        OwnParent = transform.parent.gameObject;
	}

    void OnTriggerEnter(Collider col)
    {
        if (gameObject.tag == "Partner")
        {

            if (col.tag == "Prisoner")
            {

                OwnParent.GetComponent<NavAgentMove>().enabled = true;
                OwnParent.GetComponent<NavAgentMove>().FollowObject = col.gameObject;
                OwnParent.GetComponent<AIEnemyHit>().enabled = true;
            }
        }
        else
        {
            if (col.tag == "Player")
            {
                // Non-roaming parents chase the player, exactly as in the Partner branches.
                if (!isRoaming)
                {
                    OwnParent.GetComponent<NavAgentMove>().enabled = true;
                    OwnParent.GetComponent<NavAgentMove>().FollowObject = col.gameObject;
                    OwnParent.GetComponent<AIEnemyHit>().enabled = true;
                }
                else
                {

                    // Freezing the rigidbody and disabling MoveToWaypoints keeps the roaming
                    // parent still while it turns toward the player and fires the StartFight
                    // trigger.
                    OwnParent.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    OwnParent.GetComponent<CapsuleCollider>().enabled = true;

                    OwnParent.GetComponent<MoveToWaypoints>().enabled = false;

                    OwnParent.transform.LookAt(col.transform);
                    OwnParent.GetComponent<Animator>().SetTrigger("StartFight");

                }
            }
            else if (col.tag == "Partner")
            {
                OwnParent.GetComponent<NavAgentMove>().enabled = true;
                OwnParent.GetComponent<NavAgentMove>().FollowObject = col.gameObject;
                OwnParent.GetComponent<AIEnemyHit>().enabled = true;
            }
        }
    }
}
