/*
 * Moves a walking prisoner through sibling waypoints named "1" to "5". When the root object named
 * Prisoner123 enters this trigger, the prisoner's NavAgentMove is retargeted to the next numbered
 * sibling, and waypoint "5" wraps back to "1".
 */
using UnityEngine;

public class ChangeDestination : MonoBehaviour { 
    public GameObject PrisonerWalking;
    
	
	void Start () {

        // Start always aims the walker at sibling "1", whichever waypoint this script sits on.
        PrisonerWalking.GetComponent<NavAgentMove>().FollowObject = gameObject.transform.parent.FindChild("1").gameObject;
	}
	
	
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        print("name!!"+col.transform.root.name);
        if (col.transform.root.name == "Prisoner123")
        {

            if (gameObject.name == "5")
            {
                

                   PrisonerWalking.GetComponent<NavAgentMove>().FollowObject = gameObject.transform.parent.FindChild("1").gameObject;

                


            }
            else
            {
                // This object's name must parse as an integer; for example, trigger "3" targets
                // sibling "4". A non-numeric name throws FormatException.
                PrisonerWalking.GetComponent<NavAgentMove>().FollowObject = gameObject.transform.parent.FindChild((int.Parse(gameObject.name) + 1).ToString()).gameObject;
                 
            }

            print("adasd jname" + PrisonerWalking.GetComponent<NavAgentMove>().FollowObject.name);

        }
    }
}
