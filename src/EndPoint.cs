/*
 * Handles the player reaching a level's end trigger. When DontComplete is unset, the level
 * completes at once: saved progress is raised, player control is frozen, the view switches to the
 * player's EndCam and the success UI is shown. When DontComplete is set, levels 4 and 10 hand over
 * to a car sequence by hiding the player, the main camera and the in-game UI. Level 5 instead
 * seats the player at ChairPos for a typing scene and completes the level after a four-second
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class EndPoint : MonoBehaviour {

    /// <summary>
    /// Its levelNumber selects the DontComplete branch and the progress value that gets saved.
    /// </summary>
    GeneratePrisoners GPrisoner;
    GameObject Player;
    public bool DontComplete;

    public GameObject FadeObj;
    public GameObject CarThings;

    public GameObject CarUI, InGameUI;

	// Use this for initialization
	void Start () {

        GPrisoner = FindObjectOfType<GeneratePrisoners>().GetComponent<GeneratePrisoners>(); 
        

        Player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {

            if (!DontComplete)
            {
                LevelComplete();
            }
            else
            {
                // When DontComplete is set, levels other than 4, 5 and 10 do nothing on entry.
                if(GPrisoner.levelNumber==4 || GPrisoner.levelNumber == 10)
                {
                    GetComponent<bl_MiniMapItem>().DestroyItem(this);
                    FadeObj.SetActive(true);
                    CarUI.SetActive(true);
                    CarThings.SetActive(true);
                    Camera.main.gameObject.SetActive(false);
                    Player.SetActive(false);
                    InGameUI.SetActive(false);
                    // Deactivating this object also stops its trigger, so the car hand-over cannot
                    // run twice.
                    gameObject.SetActive(false);

                }
                
                if (GPrisoner.levelNumber == 5)
                {
                    transform.GetChild(0).gameObject.SetActive(false);

                    if (FindObjectOfType<UIManager>())
                    {
                        FindObjectOfType<UIManager>().GameplayUI.SetActive(false);
                    }
                    FadeObj.SetActive(true);
                    // The fade plays in reverse here and forward in waitForCutScene, just before
                    // the level completes.
                    FadeObj.GetComponent<TweenColor>().PlayReverse();

                    if (GameObject.Find("Weapons"))
                    {
                        GameObject.Find("Weapons").gameObject.SetActive(false);
                    }
                    // Both the position and rotation are copied from ChairPos, so the Typing
                    // animation starts from the chair's pose.
                    Player.transform.position = transform.parent.FindChild("ChairPos").transform.position;
                    Player.transform.rotation = transform.parent.FindChild("ChairPos").transform.rotation;
                    Player.GetComponent<Animator>().SetTrigger("Typing");

                    // This object stays active here, because deactivating it would stop the
                    // coroutine before LevelComplete runs.
                    StartCoroutine(waitForCutScene(4));
                }
            }

        }
    }

    void LevelComplete()
    {
        // Progress is stored under the current game's key as the next level number, and it is only
        // ever raised. For example, finishing level 3 stores 4 unless 4 or more is already saved.
        // A missing key reads as 0.
        if (GPrisoner.levelNumber + 1 > PlayerPrefs.GetInt(GeneratePrisoners.currentGameLevel.ToString()))
        {

            PlayerPrefs.SetInt(GeneratePrisoners.currentGameLevel.ToString(), GPrisoner.levelNumber + 1);
        }
        if (Player.transform.FindChild("arrow"))
        {
            Player.transform.FindChild("arrow").gameObject.SetActive(false);
        }
        // Disabling the Animator and freezing the rigidbody stop the player from moving while the
        // end camera shows them.
        Player.GetComponent<Animator>().enabled = false;
        Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        // The main camera is switched off before EndCam is enabled, so the end view takes over
        // from it.
        Camera.main.gameObject.SetActive(false);
        GameObject.Find("Audios").transform.FindChild("LevelSuccessSound").GetComponent<AudioSource>().Play();
        Player.gameObject.transform.FindChild("EndCam").GetComponent<Camera>().enabled = true;
        // GetComponent<MonoBehaviour> enables the first script Unity returns from EndCam.
        Player.gameObject.transform.FindChild("EndCam").GetComponent<MonoBehaviour>().enabled = true;
        FindObjectOfType<UIManager>().GetComponent<UIManager>().ShowLevelSuccess();
    }

    IEnumerator waitForCutScene(float WaitTime)
    {
        print("Before");
        yield return new WaitForSeconds(WaitTime);
        // The chair audio stops on level 5, the only caller.
        if (GPrisoner.levelNumber == 5)
        {
            transform.parent.FindChild("ChairPos").GetComponent<AudioSource>().Stop();
        }
        print("After");
        FadeObj.GetComponent<TweenColor>().PlayForward();
        LevelComplete();

    }
}
