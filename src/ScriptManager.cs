/*
 * Drives a level's intro and its countdown. Awake freezes game time and types the objective text
 * one character at a time on real-time waits, so typing still advances at time scale 0; the OK
 * button appears on the last character. When isCutSceneOnStart is set, a coroutine later enables
 * ObjectsToEnable, hides CutSceneParent and sets time scale back to 1. While allowTimer is true,
 * Update counts Level_clockTime down and calls UIManager.ShowLevelFail once it drops below one
 * second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScriptManager : MonoBehaviour {

	GameObject StartPoint;
	GameObject EndPoint;
	public GameObject OkBtn;
	public string ObjectiveTexts;
	public string Titles;

	public Text Objective;
	public Text title;

	UIManager UIM;

    public GameObject CutSceneParent;
    public bool isCutSceneOnStart;

    public GameObject[] ObjectsToEnable;

    [Space(10)]
	public Text timerText;
	public float Level_clockTime;
	public bool allowTimer;

    [Header ("For Cut Scene")]
    public float waitTime = 5;

    void Awake()
	{
            Time.timeScale = 0;
        
            StartCoroutine(writeText(Objective, ObjectiveTexts, 0.035f));

        title.text = Titles;

        UIM = FindObjectOfType<UIManager> ();

        if (isCutSceneOnStart)
            StartCoroutine(waitForCutScene());
	}

    IEnumerator waitForCutScene()
    {
        // Level7 adds an extra step before the shared wait: it swaps the first child of
        // CutSceneParent for the animated second child, then applies the parsed ambient colour a
        // second later.
        if (Application.loadedLevelName == "Level7")
        {
            Color myColor = new Color();
            ColorUtility.TryParseHtmlString("#272727FF", out myColor);

            yield return new WaitForSeconds(2);

            CutSceneParent.transform.GetChild(0).gameObject.SetActive(false);
            CutSceneParent.transform.GetChild(1).GetComponent<Animator>().enabled = true;

            yield return new WaitForSeconds(1);
            RenderSettings.ambientLight = myColor;
        }

        yield return new WaitForSeconds(waitTime);
        foreach (GameObject item in ObjectsToEnable)
            item.SetActive(true);

        CutSceneParent.SetActive(false);
        Time.timeScale = 1;
    }

    IEnumerator writeText(Text obj, string text, float speed)
	{
		string gradualText = string.Empty;

        obj.text = "_";

		for (int i = 0; i < text.Length; i++)
		{
			gradualText +=  text[i];
			// At i equal to Length minus one the whole string is shown, OkBtn is turned on and the
			// typing sound on the text object stops.
			obj.text =  gradualText + string.Empty;

            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(speed));

			if (i == text.Length-1) 
			{
				OkBtn.SetActive (true);
				obj.GetComponent<AudioSource> ().Stop ();
			}

		}

		obj.text = text;
	}


    /// <summary>
    /// Waits on Time.realtimeSinceStartup, which ignores Time.timeScale, so the loop ends even
    /// while Awake has time frozen.
    /// </summary>
    public static class CoroutineUtil
    {
        public static IEnumerator WaitForRealSeconds(float time)
        {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
        }
    }

	// Use this for initialization
	void Start () 
	{
		StartPoint = GameObject.Find ("StartPoint");
	}

	void GetThingsIfAvailable()
	{
		if (GameObject.Find ("EndPoint")) {
			EndPoint = GameObject.Find ("EndPoint");
		}

		if (GameObject.Find ("CutScene")) {
			EndPoint = GameObject.Find ("CutScene");
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if (allowTimer) 
		{
			LevelTimer ();

			// Below one second the display already reads 00:00; clearing allowTimer stops
			// ShowLevelFail from being called again next frame.
			if (Level_clockTime < 1) 
			{
				UIM.ShowLevelFail ();
				allowTimer = false;
			}
		}
	}

	public void LevelTimer()
	{
		if (Level_clockTime > 0) {
			Level_clockTime -= Time.deltaTime;
		}
		// The cast binds before % and /, so 125.4 seconds becomes 125, giving sec 5, min 2 and the
		// text "02:05".
		int sec = (int)Level_clockTime % 60;
		int min = (int)Level_clockTime / 60;

		timerText.text = min.ToString ("00") + ":" + sec.ToString ("00");
	}
}
