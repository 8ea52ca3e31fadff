// Stand-in for the ConsoliAds ad service: records what it was asked to show; a rewarded video, when
// one is available, plays through at once and fires onRewardedVideoAdCompletedEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds ();
	public static event Action onRewardedVideoAdCompletedEvent;

	public List<string> shown = new List<string> ();
	public bool bannerShowing, videoAvailable = true;

	void Record (string ad) { shown.Add (ad); Debug.Log ("Ad: " + ad); }

	public void ShowBanner (int index) { bannerShowing = true; Record ("banner " + index); }
	public void HideBanner () { bannerShowing = false; }
	public void ShowInterstitial (int index) { Record ("interstitial " + index); }
	public void hideAllAds () { bannerShowing = false; }
	public bool IsRewardedVideoAvailable (int index) { return videoAvailable; }
	public void ShowRewardedVideo (int index)
	{
		if (!videoAvailable) return;
		Record ("video " + index);
		if (onRewardedVideoAdCompletedEvent != null) onRewardedVideoAdCompletedEvent ();
	}
	public string RateUsURL () { return "market://details?id=com.example.game"; }
	public string SupportEmail () { return "support@example.com"; }

	internal static void Reset () { Instance = new ConsoliAds (); onRewardedVideoAdCompletedEvent = null; }
}
