using UnityEngine;

/// <summary>
/// Implements IGSSInAppPurchases so it can be passed as the receiver of purchase results.
/// </summary>
public class exampleScript : MonoBehaviour, IGSSInAppPurchases {

	private bool purchaseSuccess;

	void Start () {
		// The reward belongs in onRewardedVideoAdCompleted, which this subscription runs when the
		// video finishes, not after showRewardedVideo returns.
		ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoAdCompleted;
		
	}

	void OnDestroy () {
		ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoAdCompleted;
	}
	
	// INAPP PURCHASE - SAMPLE FLOW - Results arrive through the IGSSInAppPurchases callbacks below.
	public void purchaseIAppItem(){
		// The result arrives later through PurchaseSuccessful or PurchaseFailed on this object,
		// not as a return value.
		PELDERIXInAppPurchases.PurchaseItem("com.pelderix.head.shooter.american.city.sniper.coin_pack1",this);
	}

	
	//BANNER SHOW
	public void showBanner(){
		Debug.Log("Showing Banner.");
		ConsoliPELDERIXUtills.showBanner();
	}	
	//BANNER HIDE
	public void hideBanner(){
		Debug.Log("Hiding Banner.");
		ConsoliPELDERIXUtills.hideBanner();
	}
	// EXIT ADS
	public void showExitAd(){
		ConsoliPELDERIXUtills.showExitAd();
		ConsoliPELDERIXUtills.logScreen("showExitAd");
	}

	// REWARDED VIDEO AD + CALLBACK
	public void showRewardedVideo(){
		ConsoliPELDERIXUtills.showRewardedVideo();
	}
	
	// PAUSE AD
	public void showPauseAd(){
		// The number picks the placement; this sample uses 1 for main menu, 2 for gameplay and 3
		// for pause.
		ConsoliPELDERIXUtills.showAd(3);
	}

	// GAMEPLAY AD
	public void showGamePlayAd(){
		ConsoliPELDERIXUtills.showAd(2);
	}
	
	// Main Menu AD 
	public void showMainMenu(){
		ConsoliPELDERIXUtills.showAd(1);
	}
	
	// LOG EVENT
	public void logEvent(){
		ConsoliPELDERIXUtills.logScreen("testScene");
		
	}
	// SEND APP FEEDBACK
	public void sendFeedbackEmail(){
		ConsoliPELDERIXUtills.sendFeedbackEmail();
	}
	
	// RATE APP POPUP
	public void rateApp(){
		ConsoliPELDERIXUtills.openRateApp();
	}
	
	// Open Achievememts
	public void showAcievements(){
		GooglePlayCenterWrapper.showAcievements();
	}
	
	// Open Leaderboards
	public void showLeaderboard(){
		GooglePlayCenterWrapper.showLeaderboard("");
	}

	// CALLBACK HANDLER FOR IGSSInAppPurchases

	public void PurchaseSuccessful (string sku)
	{
		purchaseSuccess = true;
		Debug.Log("Purchase Success with SKU::" + sku);
	}
	
	public void PurchaseFailed(string sku){
		Debug.Log("Purchase Cancelled with SKU::" + sku);
	}
	
	// CALLBACK HANDLER FOR REWARD VIDEO
	public void onRewardedVideoAdCompleted (){
		Debug.Log("Rewarded Video Ad Shown...User shall be reawarded Here." );
	}

	public void signinSuccess(){
		Debug.Log ("Google Game Center SIgned in Success Client.");
	}

	public void signinFail(){
		Debug.Log ("Google Game Center SIgned in FAIL Client.");
	}

}
