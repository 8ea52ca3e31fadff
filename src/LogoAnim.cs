/*
 * Plays the logo animation once per app run; on later loads, Awake shows the ads and hides the
 * parent object straight away.
 */
using UnityEngine;

public class LogoAnim : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads until the app restarts.
    /// </summary>
    public static bool OnAnimDone = false;

    void Awake()
    {
        if (OnAnimDone)
        {
            ConsoliAds.Instance.ShowBanner(9);
            ConsoliAds.Instance.ShowInterstitial(0);
            gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    void CallAd()
    {
    }

    void OnAnimEnd()
    {
        ConsoliAds.Instance.ShowBanner(9);
        ConsoliAds.Instance.ShowInterstitial(0);
        OnAnimDone = true;

        gameObject.transform.parent.gameObject.SetActive(false);
    }
}
