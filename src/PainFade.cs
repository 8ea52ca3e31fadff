/*
 * On start, covers the screen with a one-pixel black GUITexture that fades from opaque to clear
 * over two seconds and then destroys its own object. Both FadeIn overloads write the colour into a
 * 1x1 texture, place a GUITexture on layer 14 at the viewport centre and start a DoFade coroutine.
 * The overload that takes a texture also scales the fade by the colour's alpha. Each frame, DoFade
 * sets the alpha to 1 - time/fadeLength, clamped to 0.
 */
using UnityEngine;
using System.Collections;

public class PainFade : MonoBehaviour {

    [HideInInspector]
    public GameObject painFadeObj;

	// Use this for initialization
	void Start ()
    {
        painFadeObj = this.gameObject;
        FadeIn(Color.black,2f);
	}
	
    //fade using texture
    public void FadeIn(Color color, Texture2D fadeTexture,float fadeLength)
    {
        // Only pixel (0, 0) is written, so the whole texture takes the fade colour only if it is
        // 1x1.
        fadeTexture.SetPixel(0, 0, color);
        fadeTexture.Apply();

        painFadeObj.layer = 14;
        painFadeObj.AddComponent<GUITexture>();
        // GUITexture positions are in viewport space, so (0.5, 0.5) is the screen centre, and a z
        // of 1000 draws it above GUI elements with a lower z.
        painFadeObj.transform.position = new Vector3(0.5f, 0.5f, 1000);
        painFadeObj.GetComponent<GUITexture>().texture = fadeTexture;
        
        StartCoroutine(DoFade(fadeLength, true, color.a));
    }

    //fade using single px color
    public void FadeIn(Color color, float fadeLength)
    {
        Texture2D fadeTexture = new Texture2D(1, 1);
        
        fadeTexture.SetPixel(0, 0, color);
        fadeTexture.Apply();

        painFadeObj.layer = 14;
        painFadeObj.AddComponent<GUITexture>();
        painFadeObj.transform.position = new Vector3(0.5f, 0.5f, 1000);
        painFadeObj.GetComponent<GUITexture>().texture = fadeTexture;

        StartCoroutine(DoFade(fadeLength, true));
    }

    IEnumerator DoFade(float fadeLength, bool destroyTexture,float alpha)
    {
        // The zero alpha set here is replaced in the first loop pass, before the first yield, so
        // the first drawn frame is almost fully opaque.
        Color tempColor = GetComponent<GUITexture>().color;
        tempColor.a = 0f;
        GetComponent<GUITexture>().color = tempColor;

        // The peak alpha is clamped to 0..1 and scales every frame; for example, colour alpha 0.5
        // halves each frame's alpha.
        alpha = Mathf.Clamp01(alpha);

        float time = 0;
        while (time < fadeLength)
        {
            time += Time.deltaTime;
            // For example, with fadeLength 2 and time 0.5, InverseLerp gives 0.75, so the alpha is
            // 0.75 times the peak. Past 2 seconds it clamps to 0.
            tempColor.a = Mathf.InverseLerp(fadeLength, 0, time) * alpha;
            GetComponent<GUITexture>().color = tempColor;
            yield return 0;
        }
        Destroy(gameObject);
    }

    IEnumerator DoFade(float fadeLength, bool destroyTexture)
    {
        Vector4 tempColorVec = GetComponent<GUITexture>().color;
        tempColorVec.w = 0f;
        GetComponent<GUITexture>().color = tempColorVec;
        float time = 0;
        while (time < fadeLength)
        {
            time += Time.deltaTime;
            tempColorVec.w = Mathf.InverseLerp(fadeLength, 0, time);
            GetComponent<GUITexture>().color = tempColorVec;
            yield return 0;
        }
        // Destroy takes effect at the end of the frame, so the GetComponent below still finds this
        // object's GUITexture and its texture.
        Destroy(gameObject);
        if (destroyTexture)
        {
            Destroy(GetComponent<GUITexture>().texture);
        }
    }
}
