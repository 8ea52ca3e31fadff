// Stand-ins for the GameAnalytics SDK and the Google Play games sign-in wrapper: both only record
// their calls; nobody is signed in to game services.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static List<string> events = new List<string> ();
		public static void NewDesignEvent (string eventName, float eventValue) { events.Add (eventName); }
	}
}

public static class GooglePlayCenterWrapper
{
	public static List<string> calls = new List<string> ();
	static void Record (string call) { calls.Add (call); Debug.Log ("Game services: " + call + " (nobody signed in)"); }
	public static void showAcievements () { Record ("achievements"); }
	public static void showLeaderboard (string id) { Record ("leaderboard " + id); }
}
