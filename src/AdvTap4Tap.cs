using UnityEngine;

public class AdvTap4Tap : AdvertisementBase
{
	private bool isIntersAvailable=false;
	private string key;

	private T4TInterstitialListener interstitialListener;
	private T4TAppWallListener appWallListener;

	/// <summary>
	/// Initialization happens before SetListeners, so any load result delivered before the
	/// listeners are registered is not routed here.
	/// </summary>
	public AdvTap4Tap(string key)
	{
		this.key = key;
		initialized=false;	
		TapForTap.initialize(key);
		initialized=true;
		SetListeners ();
	}



	public override bool IsInterstitialavailable()
	{
		// This returns false before initialization even if the flag is set.
		if (initialized) {
			return  isIntersAvailable;
		} else {
			return false;
		}
	}

	private void SetListeners()
	{
		//interstitial requests
		interstitialListener = new T4TInterstitialListener();
		interstitialListener.OnInterstitialLoadComplete += OnInterstitialLoadCompleted;
		interstitialListener.OnAdDismissed += OnDismissInterstitial;
		TapForTap.setInterstitiallListener( interstitialListener );
		
		//app wall requests
		appWallListener=new T4TAppWallListener();
		appWallListener.OnAppWallLoadComplete+=OnAppWallLoadCompleted;
		TapForTap.setAppWallListener(appWallListener);


	}

	/// <summary>
	/// The base callback runs before the flag is updated, so handlers inside it read the old
	/// availability.
	/// </summary>
	private void OnInterstitialLoadCompleted(bool success){
		Debug.Log( "ad loading complete: " + success );
		OnRecivedInterstitialCompleted (success);

		if (success) {
			isIntersAvailable = true;	
		} else {
			isIntersAvailable = false;
		}
	}

	private void OnAppWallLoadCompleted(bool success)
	{
		OnRecivedAdMoreAppsCompleted(success);
	}

	private void OnDismissInterstitial()
	{
		OnInterstitialDissmissed ();
	}


	/// <summary>
	/// Loads the interstitial ad.
	/// </summary>
	/// <param name="toggleImmediatelyShow">toggle Immediately Show:true,immediately  false,prepare it and show at approriate time by using ShowInterstitialAd().</param>
	public override void LoadInterstitialAd(bool toggleImmediatelyShow){
		if (!initialized) {
			TapForTap.initialize (key);		
			initialized = true;
		}
		// The immediate path shows directly without preparing and does not clear
		// isIntersAvailable, unlike ShowInterstitialAd.
		if (toggleImmediatelyShow) {
			TapForTap.ShowInterstitial ();
		} else {
			TapForTap.PrepareInterstitial ();
		}
	}
	
	/// <summary>
	/// Shows the interstitial ad.
	/// </summary>
	public override void ShowInterstitialAd(){
		if (initialized) {
			TapForTap.ShowInterstitial ();
			// Cleared on show; it becomes true again only after another successful load callback.
			isIntersAvailable = false;
		}
	}

	/// <summary>
	/// Loads the more apps ad.
	/// </summary>
	/// <param name="toggleImmediatelyShow">toggle Immediately Show:true,immediately  false,prepare it and show at approriate time by using ShowMoreAppsAd().</param>
	public override void LoadMoreAppsAd(bool toggleImmediatelyShow){
		if (!initialized) {
			TapForTap.initialize (key);		
			initialized = true;
		}
		if (toggleImmediatelyShow) {
			TapForTap.ShowAppWall ();
		} else {
			TapForTap.PrepareAppWall();
		}
	}

	/// <summary>
	/// Shows the more apps ad.
	/// </summary>
	public override void ShowMoreAppsAd(){
		if (initialized) {
			TapForTap.ShowAppWall ();
		}
	}

	/// <summary>
	/// Offerwall and video are no-ops for this provider; nothing is logged.
	/// </summary>
	public override void LoadOfferwall(bool toggleImmediatelyShow){

	}
	
	public override void ShowOfferwall(){

	}
	
	public override void GetOfferWallPoints(){
	}
	
	public override void LoadVideo(bool toggleImmediatelyShow){
		
	}
	
	public override void ShowVideo(){
	}
	
	/// <summary>
	/// The listeners are never null here because the constructor always calls SetListeners.
	/// </summary>
	public override void OnDestroy()
	{
		interstitialListener.OnInterstitialLoadComplete-= OnInterstitialLoadCompleted;
		appWallListener.OnAppWallLoadComplete-=OnAppWallLoadCompleted;
	}
}
