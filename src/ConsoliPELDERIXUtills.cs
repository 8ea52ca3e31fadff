/*
 * Wraps ad, rating, feedback and analytics calls in static methods that keep no state of their
 * own. Every ad display call first reads a persistent "RemoveAds" flag in PlayerPrefs. Once
 * removeAds sets that flag to 1, interstitials and banners are skipped on this run and all later
 * runs. Android-only features reach a native helper class through AndroidJavaClass, using its
 * fully qualified Java name.
 */
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.Analytics;

public class ConsoliPELDERIXUtills
{
		static string fullClassName = "com.pelderix.consoligssutils.Utills";
		static string mainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";

		public static void showExitAd ()
		{
				// Each call creates a new bridge to the Java class named in fullClassName. The
				// native exit dialog is requested before the interstitial check, so it appears
				// even when ads are removed.
				AndroidJavaClass unityPlayer = new AndroidJavaClass (fullClassName);
				
				if (unityPlayer != null) {
						unityPlayer.CallStatic ("showExitDialog");
				}

				if (!areAdsRemoved ()) {
						ConsoliAds.Instance.ShowInterstitial (0);
				} else {
						Debug.Log ("Ads Are Removed. " + "No Ads will be Shown.");
				}
		}

		public static void removeAds ()
		{

				// Storing 1 makes areAdsRemoved return true from now on, including after restarts.
				// The two hide calls clear any ads already on screen.
				PlayerPrefs.SetInt ("RemoveAds", 1);
				ConsoliAds.Instance.hideAllAds ();
				ConsoliAds.Instance.HideBanner ();
		}

		static bool areAdsRemoved ()
		{
				// Any stored value other than 1, or a missing key (which defaults to 0), counts as
				// ads still enabled.
				int removeAds = PlayerPrefs.GetInt ("RemoveAds", 0);
				if (removeAds == 1) {
						return true;
				}
				return false;
		}
	
		public static void showAd (int index)
		{
				if (!areAdsRemoved ()) {
						ConsoliAds.Instance.ShowInterstitial (index);
				} else {
						Debug.Log ("Ads Are Removed. " + "No Ads will be Shown.");
				}

		}
	
		public static void showBanner ()
		{
				if (!areAdsRemoved ()) {
						ConsoliAds.Instance.ShowBanner (0);
				} else {
						Debug.Log ("Ads Are Removed. Banner Ad will be Shown.");
				}
		}
		
		public static void hideBanner ()
		{
				Debug.Log ("Hiding Banner in Utils.");
				ConsoliAds.Instance.HideBanner ();
		}

		public static void showRewardedVideo ()
		{
				// The rewarded video is shown only if the SDK reports one ready at index 4;
				// otherwise the player gets a native toast instead.
				if (ConsoliAds.Instance.IsRewardedVideoAvailable (4)) {
						ConsoliAds.Instance.ShowRewardedVideo (4);
				} else {
						AndroidJavaClass unityPlayer = new AndroidJavaClass (fullClassName);
						if (unityPlayer != null) {
								unityPlayer.CallStatic ("showToast", "No Video is Availble, Please Try Later.");
						}
				}
		}
	
		public static void openRateApp ()
		{
				Application.OpenURL (ConsoliAds.Instance.RateUsURL ());
		}
	
		public static void sendFeedbackEmail ()
		{
				string email = ConsoliAds.Instance.SupportEmail ();
				string subject = "Please Type Your Feedback Below";
				string body = MyEscapeURL ("Issues With: " + Application.productName + " Platform: " + Application.platform);
				subject = MyEscapeURL (subject);
		
				Application.OpenURL ("mailto:" + email + "?subject=" + body + "&body=" + subject);
		}
	
		public static string MyEscapeURL (string url)
		{
				return WWW.EscapeURL (url).Replace ("+", "%20");
		}

		public static void logScreen (string screenName)
		{
				// Each analytics call has its own try block, so a failure in GameAnalytics still
				// lets the Unity Analytics event be sent. The outer catch only covers the log
				// lines around them.
				try {
						try{
							GameAnalytics.NewDesignEvent (screenName, 1.0f);
						}catch(System.Exception e){
						}
						
						Debug.Log ("GAMEANALYTICS Loged");				
						try{
							Analytics.CustomEvent (screenName, null);
						}catch(System.Exception e){
						}
						Debug.Log ("UNITYANALYTICS Loged");
				} catch (System.Exception e) {
						Debug.Log ("Error While Loging Screen::" + e.ToString ());
				}
		}
}
