using UnityEngine;

public class AdvChartboost : AdvertisementBase
{
	private bool isIntersAvailable = false;
	private string key;
	private string secret;

	/// <summary>
	/// Handlers go onto static ChartboostAdAgent events, so each instance adds its own set;
	/// OnDestroy must run before an instance is dropped, or it keeps receiving callbacks.
	/// </summary>
	public AdvChartboost(string key,string secret)
	{
		this.key=key;
		this.secret=secret;
		initialized=false;
		//step 1: registe broadcast
		ChartboostAdAgent.OnReceiveAdInterstitial += OnRecivedAdIntersitial;
		ChartboostAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReciveAdIntersitial;
		ChartboostAdAgent.OnReceiveAdMoreApps += OnRecivedAdMoreApps;
		ChartboostAdAgent.OnFailedToReceiveAdMoreApps += OnFailedToReciveAdMoreApps;
		ChartboostAdAgent.OnDismissScreenInterstitial += OnDismissedInterstitial;

		//step 2: init chartboost
		ChartboostAd.Instance ().Init (key, secret,false);
		// This flag only records that Init was called. The Load methods run Init again while it is
		// false.
		initialized = true;

	}

	/// <summary>
	/// The location argument is ignored; every dismissal is reported the same way.
	/// </summary>
	private void OnDismissedInterstitial (string location)
	{
		OnInterstitialDissmissed();
	}




	/// <summary>
	/// Loads the interstitial ad.
	/// </summary>
	/// <param name="toggleImmediatelyShow">toggle Immediately Show:true,immediately  false,delay and cache by chartboost,and show at approriate time by using ShowInterstitialAd().</param>
	public override void LoadInterstitialAd(bool toggleImmediatelyShow)
	{
		if (!initialized) {
			ChartboostAd.Instance().Init (key, secret,false);		
			initialized = true;
		}
		// The call without arguments is the immediate path; passing true selects caching.
		if (toggleImmediatelyShow) {
			ChartboostAd.Instance().LoadInterstitialAd ();
		} else {
			ChartboostAd.Instance().LoadInterstitialAd (true);
		}
	}

	/// <summary>
	/// Show the interstitial ad.if the ad has been cached and haven't shown thorgh LoadIntertitislaAd(). it will show immediately.
	/// if ad haven't cached or failed to recive ad,it will try loading ad immediately.
	/// </summary>
	public override void ShowInterstitialAd()
	{
		if (initialized) {
			ChartboostAd.Instance().ShowInterstitialAd ();
			// Availability is cleared as soon as Show is called, whether or not an ad appears.
			// Only the next receive callback sets it again.
			isIntersAvailable = false;
		}
	}

	/// <summary>
	/// Loads the more apps ad.
	/// </summary>
	/// <param name="toggleImmediatelyShow">toggle Immediately Show:true,immediately  false,delay and cache by chartboost,and show at approriate time by using ShowMoreAppsAd().</param>
	public override void LoadMoreAppsAd(bool toggleImmediatelyShow)
	{
		if (!initialized) {
			ChartboostAd.Instance().Init (key, secret,false);		
			initialized = true;
		}
		if (toggleImmediatelyShow) {
			ChartboostAd.Instance().LoadMoreAppsAd ();
		} else {
			ChartboostAd.Instance().LoadMoreAppsAd (true);
		}
	}

	/// <summary>
	/// Show more apps ads,if not ,try load ad immediately
	/// </summary>
	public override void ShowMoreAppsAd()
	{
		if (initialized) {
			ChartboostAd.Instance().ShowMoreAppsAd ();
		}
	}

	/// <summary>
	/// Loads the video ad.
	/// </summary>
	/// <param name="toggleImmediatelyShow">toggle Immediately Show:true,immediately  false,delay and cache by chartboost,and show at approriate time by using ShowVideo().</param>
	public override void LoadVideo(bool toggleImmediatelyShow)
	{
		// Unity reports ReachableViaLocalAreaNetwork only for Wi-Fi or cable. On carrier data this
		// returns silently and no video is requested.
		if ( Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork )
		{
			return;
		}
		
		if (!initialized) {
			ChartboostAd.Instance().Init (key, secret,false);		
			initialized = true;
		}
		if (toggleImmediatelyShow) {
			ChartboostAd.Instance().LoadRewardedVideoAd ();
		} else {
			ChartboostAd.Instance().LoadRewardedVideoAd (true);
		}
	}

	/// <summary>
	/// Shows the video ad.
	/// </summary>
	public override void ShowVideo()
	{
		// ShowVideo has no reachability check, unlike LoadVideo.
		if (initialized) {
			ChartboostAd.Instance().ShowRewardedVideoAd ();
		}
	}

	/// <summary>
	/// Offerwall is not supported by Chartboost; logs an error.
	/// </summary>
	public override void LoadOfferwall(bool toggleImmediatelyShow){
		Debug.LogError ("Chartboost doesn't support offerwall!");
	}
	
	/// <summary>
	/// Offerwall is not supported by Chartboost; logs an error.
	/// </summary>
	public override void ShowOfferwall(){
			Debug.LogError ("Chartboost doesn't support offerwall!");
	}

	public override void GetOfferWallPoints(){
	}

	private void OnRecivedAdIntersitial(string location)
	{
		// The base callback runs before the flag is set, so a handler that calls
		// IsInterstitialavailable from inside it still sees the previous value.
		OnRecivedInterstitialCompleted (true);
		 isIntersAvailable = true;
		 Debug.Log("=========> chartboost ad recived!");
	}

	private void OnFailedToReciveAdIntersitial(string location,string err)
	{
		// As in the success path, the flag changes only after the base callback has run.
		OnRecivedInterstitialCompleted (false);
		isIntersAvailable = false;
		Debug.Log(err);
		Debug.Log("=========> failed recive chartboost ad!, load again!");
	}

	private void OnRecivedAdMoreApps(string location)
	{
		OnRecivedAdMoreAppsCompleted(true);
	}

	private void OnFailedToReciveAdMoreApps(string location,string err)
	{
		OnRecivedAdMoreAppsCompleted (false);
		Debug.Log(err);
	}

	/// <summary>
	/// Only interstitials are tracked; more-apps and video have no availability flag.
	/// </summary>
	public override bool IsInterstitialavailable(){
		return isIntersAvailable;
	}

	
	/// <summary>
	/// This must stay in step with the five subscriptions in the constructor, one removal for each.
	/// </summary>
	public override void OnDestroy()
	{
		ChartboostAdAgent.OnReceiveAdInterstitial -= OnRecivedAdIntersitial;
		ChartboostAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReciveAdIntersitial;
		ChartboostAdAgent.OnReceiveAdMoreApps -= OnRecivedAdMoreApps;
		ChartboostAdAgent.OnFailedToReceiveAdMoreApps -= OnFailedToReciveAdMoreApps;
		ChartboostAdAgent.OnDismissScreenInterstitial -= OnDismissedInterstitial;
	}
}
