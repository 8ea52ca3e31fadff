/*
 * Runs a player-to-bus hand-over and the bus's finish. When the player enters, it removes its
 * minimap marker, activates the next end point, points the minimap at the bus and swaps the player
 * objects and UI for the bus ones. It then starts StartBus, which frees the bus after a 1.2-second
 * fade. When a Flag-tagged collider enters, it shows the flag's first child, freezes the flag's
 * root rigidbody, hides the bus UI and shows level success 2.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class EndPointTrigger : MonoBehaviour {

    public GameObject PlayerObject, BusObject, PlayerUI, BusUI, FadeObj;
    public GameObject Bus, NextEndPoint;
    public bl_MiniMap myMap;

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            if (GetComponent<bl_MiniMapItem>())
            {
                GetComponent<bl_MiniMapItem>().DestroyItem(this);
            }

            if (NextEndPoint)
            {

                NextEndPoint.SetActive(true); 
                
            }
            myMap.m_Target = Bus;
            PlayerUI.SetActive(false);
            PlayerObject.SetActive(false);
            BusObject.SetActive(true);
            // FindGameObjectWithTag returns only active objects, so this hides whichever
            // Player-tagged object is still active after the lines above.
            GameObject.FindGameObjectWithTag("Player").SetActive(false);

            StartCoroutine( StartBus());
            // Disabling the collider stops the player branch from running again while StartBus is
            // waiting.
            gameObject.GetComponent<Collider>().enabled=false;

            // The parent's first child is hidden together with this trigger.
            transform.parent.GetChild(0).gameObject.SetActive(false);
        }

        else if (col.tag == "Flag")
        {

            // The bus camera is turned off as soon as the flag is reached, before the success
            // screen appears.
            BusObject.transform.FindChild("Camera").gameObject.SetActive(false);

            GameObject.FindGameObjectWithTag("Flag").transform.GetChild(0).gameObject.SetActive(true);
            GameObject.FindGameObjectWithTag("Flag").transform.root.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

            BusUI.SetActive(false);
            StartCoroutine(Wait());
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2.5f);
        FindObjectOfType<UIManager>().GetComponent<UIManager>().ShowLevelSuccess();
        // The time scale is left at 0.4, so everything on scaled time runs at 40% speed while the
        // success screen is up.
        Time.timeScale = 0.4f;
    }


    IEnumerator StartBus() 
    {
       

        FadeObj.SetActive(true);
        yield return new WaitForSeconds(1.2f);

        // Clearing all constraints lets physics move the bus, which was held frozen until the fade
        // had run for 1.2 seconds.
        Bus.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        Bus.transform.GetChild(0).gameObject.SetActive(true);
        if (GameObject.Find("Joystick Left"))
        {
            GameObject.Find("Joystick Left").gameObject.SetActive(false);
        }
        print("After wait");
        BusUI.SetActive(true);
    }
}
