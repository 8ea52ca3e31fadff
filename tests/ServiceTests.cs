/*
 * Covers the service wrappers reached through exampleScript and several standalone components: ad
 * placements and ad removal, purchases, local notifications, the quit prompt and cross-promotion.
 * Outcomes are read from records (the ad list, Android call log, opened URLs, analytics events and
 * redirected stderr), so each test checks exact strings and counts. The cross-promotion test runs
 * a loopback HTTP server, points the component at it through an environment variable, and checks
 * the order of fetches and stats requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : TestBase
{
	/// <summary>
	/// Steps once after loading so that the sample's startup has run before a test calls it.
	/// </summary>
	static exampleScript Sample ()
	{
		exampleScript sample = null;
		Load (() => sample = With<exampleScript> (Make ("Sample")));
		Engine.Step ();
		return sample;
	}

	[Fact]
	public void Ads_PlacementsShowUntilAdsAreRemoved_AndTheUtilities ()
	{
		var sample = Sample ();
		var ads = ConsoliAds.Instance;
		sample.showBanner ();
		sample.showMainMenu ();
		sample.showGamePlayAd ();
		sample.showPauseAd ();
		sample.showExitAd ();
		// Main menu, gameplay and pause map to interstitials 1 to 3; exit shows interstitial 0 and
		// also makes a single call that opens the exit dialog.
		Assert.Equal (new[] { "banner 0", "interstitial 1", "interstitial 2", "interstitial 3", "interstitial 0" }, ads.shown);
		Assert.Equal ("com.pelderix.consoligssutils.Utills.showExitDialog()", AndroidJavaClass.calls.Single ());
		sample.hideBanner ();
		Assert.False (ads.bannerShowing);

		sample.showRewardedVideo ();
		Assert.Equal ("video 4", ads.shown.Last ());
		// With no video available, the request ends in a toast message instead.
		ads.videoAvailable = false;
		sample.showRewardedVideo ();
		Assert.EndsWith ("showToast(No Video is Availble, Please Try Later.)", AndroidJavaClass.calls.Last ());

		// After ads are removed, banner, pause and exit requests add nothing, and RemoveAds is
		// stored as 1.
		ConsoliPELDERIXUtills.removeAds ();
		int shown = ads.shown.Count;
		sample.showBanner ();
		sample.showPauseAd ();
		sample.showExitAd ();
		Assert.Equal (shown, ads.shown.Count);
		Assert.Equal (1, PlayerPrefs.GetInt ("RemoveAds"));

		sample.rateApp ();
		sample.sendFeedbackEmail ();
		Assert.Equal (ads.RateUsURL (), Application.openedURLs[0]);
		Assert.Equal ("mailto:support@example.com?subject=Issues%20With%3A%20Game%20Platform%3A%20Android&body=Please%20Type%20Your%20Feedback%20Below", Application.openedURLs[1]);
		sample.logEvent ();
		// Both exit-ad calls were logged as analytics events, followed by the logEvent name, and
		// the second analytics sink must hold the same list.
		Assert.Equal (new[] { "showExitAd", "showExitAd", "testScene" }, UnityEngine.Analytics.Analytics.events);
		Assert.Equal (UnityEngine.Analytics.Analytics.events, GameAnalyticsSDK.GameAnalytics.events);
		sample.showAcievements ();
		sample.showLeaderboard ();
		// The leaderboard record ends in a space, and the expected string keeps it.
		Assert.Equal (new[] { "achievements", "leaderboard " }, GooglePlayCenterWrapper.calls);
	}

	[Fact]
	public void Purchases_AreUnpaidUnlessTheTestApproves_TheStoreObjectOutlivesLevels ()
	{
		exampleScript sample = null;
		// Purchase results show up only on stderr, so it is redirected to a buffer and restored in
		// finally even if an assertion fails.
		var log = new StringWriter ();
		var stderr = Console.Error;
		Console.SetError (log);
		try {
			Load (() => {
				With<PELDERIXInAppPurchases> (Make ("IAP")).SKUS = new List<SKU> {
					new SKU { ID = "com.pelderix.head.shooter.american.city.sniper.coin_pack1", productType = ProductType.Consumable } };
				sample = With<exampleScript> (Make ("Sample"));
			});
			Engine.Step ();
			// Without approval the store cancels the purchase.
			sample.purchaseIAppItem ();
			Assert.Contains ("Purchase Cancelled with SKU::com.pelderix.head.shooter.american.city.sniper.coin_pack1", log.ToString ());
			Assert.DoesNotContain ("Purchase Success", log.ToString ());

			// One approval lets only the next purchase succeed; the attempt after that is
			// cancelled again, giving two cancellations in the log.
			UnityPurchasing.ApprovePayment ("com.pelderix.head.shooter.american.city.sniper.coin_pack1");
			sample.purchaseIAppItem ();
			Assert.Contains ("Purchase Success with SKU::com.pelderix.head.shooter.american.city.sniper.coin_pack1", log.ToString ());
			sample.purchaseIAppItem ();
			Assert.Equal (2, log.ToString ().Split ("Purchase Cancelled").Length - 1);
		} finally {
			Console.SetError (stderr);
		}
		// The store instance survives a level load, and a second store built in the new scene does
		// not replace it: only the first remains.
		var store = PELDERIXInAppPurchases.instance;
		Application.LoadLevel (1);
		Assert.True (store);
		Load (() => With<PELDERIXInAppPurchases> (Make ("IAP")));
		Engine.Step ();
		Assert.Same (store, Engine.FindAll<PELDERIXInAppPurchases> ().Single ());
	}

	[Fact]
	public void LocalNotification_SchedulesInMillisecondsWithTheColourAsRgb ()
	{
		// Runs three setups: normal, debug, and enabled with empty text; the calls below show that
		// only the first two schedule anything.
		foreach (var (debug, text) in new[] { (false, "Come back!"), (true, "Come back!"), (false, "") }) {
			Load (() => With<LocalNotification> (Make ("Notify"), n => { n.EnableLocalNotification = true; n.NotificationText = text; n.HoursDelay = 24; n.isDebugOn = debug; }));
			Engine.Step ();
		}
		// Either setup keeps the screen from sleeping.
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// The delay is passed in milliseconds and the text twice; 24 h gives 86400000, while debug
		// mode uses 120000 (two minutes) and a fixed test message.
		const string call = "net.agasper.unitynotification.UnityNotificationManager.SetRepeatingNotification(1, {0}, Game, {1}, {1}, {0}, 1, 1, 1, app_icon, app_icon, 16729156, com.unity3d.player.UnityPlayerActivity)";
		Assert.Equal (new[] { string.Format (call, 86400000, "Come back!"), string.Format (call, 120000, "TEST NOTIFICATION. DEBUG MODE IS ON.") }, AndroidJavaClass.calls);
	}

	[Fact]
	public void QuitPrompt_TwoEscapesWithinAThirdOfASecond_NoResumes_YesQuits_PolicyOpens ()
	{
		QuitApp quit = null;
		Load (() => {
			quit = With<QuitApp> (Make ("Quit"), q => q.ExitPopup = Make ("Popup", null, "Untagged", false));
			With<PolicyBtnScript> (quit.gameObject);
		});
		// Simulates a single Escape release followed by one frame.
		void Escape () { Input.ReleaseKey (KeyCode.Escape); Engine.Step (); }
		// Presses 0.4 s apart are too slow to open the popup; presses 0.2 s apart open it, stop
		// time and show interstitial 1.
		Escape ();
		Engine.Run (0.4f);
		Escape ();
		Assert.False (quit.ExitPopup.activeSelf);
		Engine.Run (0.4f);
		Escape ();
		Engine.Run (0.2f);
		Escape ();
		Assert.True (quit.ExitPopup.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal ("interstitial 1", ConsoliAds.Instance.shown.Single ());
		// No restores time and hides the popup; Yes quits.
		quit.ExitNo ();
		Assert.Equal (1f, Time.timeScale);
		Assert.False (quit.ExitPopup.activeSelf);
		quit.ExitYes ();
		Assert.True (Application.quitCalled);
		quit.GetComponent<PolicyBtnScript> ().BtnClicked ();
		Assert.Equal ("http://studio.example/privacy.html", Application.openedURLs.Single ());
		// Switching loads the GamePlay scene and leaves the quit object alive.
		quit.ChangeToGamePlay ();
		Assert.Equal ("GamePlay", Application.loadedLevelName);
		Assert.True (quit);
	}

	[Fact]
	public void CrossPromo_ShowsListedIconsInTurn_CountsEachImpressionOnce_ClickOpensTheStore ()
	{
		// Binding port 0 picks a free loopback port, which is then released and given to the HTTP
		// listener.
		var probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		var server = new HttpListener ();
		server.Prefixes.Add ("http://127.0.0.1:" + port + "/");
		server.Start ();
		var requests = new List<string> ();
		// A background task logs each request path under the lock and answers with the package
		// list, or with a small PNG header for icon paths.
		System.Threading.Tasks.Task.Run (async () => {
			while (server.IsListening) {
				HttpListenerContext context;
				// When GetContextAsync throws, as it does once the listener is stopped, the task
				// ends.
				try { context = await server.GetContextAsync (); } catch (Exception) { return; }
				var path = context.Request.Url.PathAndQuery;
				lock (requests) requests.Add (path);
				// The list mixes CRLF and LF line endings and includes this game's own package,
				// whose icon is fetched but never shown.
				byte[] body = System.Text.Encoding.ASCII.GetBytes ("com.a.one\r\ncom.b.two\ncom.this.game\n");
				if (path.EndsWith (".png")) {
					// A PNG header whose width tells the icons apart: 1 for com.a.one, 2 for com.b.two.
					body = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 0, 0, 0, 0, 9 };
					body[19] = (byte)(path.Contains ("com.a.one") ? 1 : 2);
				}
				context.Response.OutputStream.Write (body);
				context.Response.Close ();
			}
		});
		// The component reads its server address from this variable.
		Environment.SetEnvironmentVariable ("GAME_WWW_SERVER", "127.0.0.1:" + port);
		try {
			TorteTo.CustomCrossPromo promo = null;
			Load (() => promo = With<TorteTo.CustomCrossPromo> (Make ("Promo"), p => { p.ApplicationPackage = "com.this.game"; p.is3DGame = true; }));
			With<Image> (promo.gameObject);
			var shownWidths = new List<int> ();
			// About 0.1 s is allowed for the list and icons to load; after that the icon changes
			// every 3 s, showing one, two, one, told apart by the width byte.
			Engine.Run (0.1f);
			for (int i = 0; i < 3; i++) {
				Engine.Run (3f);
				shownWidths.Add (promo.GetComponent<Image> ().sprite.texture.width);
			}
			Assert.Equal (new[] { 1, 2, 1 }, shownWidths);
			// The click goes to the icon on screen, com.a.one, opening its store page and logging
			// one analytics event.
			promo.onClick ();
			Engine.Step ();
			Assert.Equal ("http://play.google.com/store/apps/details?id=com.a.one", Application.openedURLs.Single ());
			Assert.Equal ("CustomCrossPromotionClicked", UnityEngine.Analytics.Analytics.events.Single ());
			// com.a.one is shown twice but its impression is reported once; the click is reported
			// as a separate request with click=1.
			lock (requests)
				Assert.Equal (new[] {
					"/cupcakemania/CrossPromotion/Android/Settings/crossPromo.txt",
					"/cupcakemania/CrossPromotion/Android/icons/com.a.one.png",
					"/cupcakemania/CrossPromotion/Android/icons/com.b.two.png",
					"/cupcakemania/CrossPromotion/Android/icons/com.this.game.png",
					"/ads_mgmt/controllers/set_ads_stats.php?package_id=com.a.one&click=0&impression=1",
					"/ads_mgmt/controllers/set_ads_stats.php?package_id=com.b.two&click=0&impression=1",
					"/ads_mgmt/controllers/set_ads_stats.php?package_id=com.a.one&click=1&impression=0" }, requests);
		} finally {
			// Clears the variable and stops the server even if the test fails, which also ends the
			// background task.
			Environment.SetEnvironmentVariable ("GAME_WWW_SERVER", null);
			server.Stop ();
		}
	}
}
