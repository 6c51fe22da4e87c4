using System;

/// <summary>
/// One ad network behind the game's ad calls: interstitial, more apps, offer wall and video. A
/// network answers an interstitial load through OnRecivedInterstitialAdComplete.
/// </summary>
public abstract class AdvertisementBase
{
	public bool initialized;

	public event Action<bool> OnRecivedInterstitialAdComplete;

	public abstract bool IsInterstitialavailable();

	public abstract void GetOfferWallPoints();

	public abstract void OnDestroy();

	public abstract void LoadInterstitialAd(bool toggleImmediatelyShow);

	public abstract void ShowInterstitialAd();

	public abstract void LoadMoreAppsAd(bool toggleImmediatelyShow);

	public abstract void ShowMoreAppsAd();

	public abstract void LoadOfferwall(bool toggleImmediatelyShow);

	public abstract void ShowOfferwall();

	public abstract void LoadVideo(bool toggleImmediatelyShow);

	public abstract void ShowVideo();

	protected void OnRecivedInterstitialCompleted(bool success)
	{
		if (OnRecivedInterstitialAdComplete != null)
		{
			OnRecivedInterstitialAdComplete(success);
		}
	}

	/// <summary>
	/// Nothing in the game waits for the more-apps answer, so it is only logged.
	/// </summary>
	protected void OnRecivedAdMoreAppsCompleted(bool success)
	{
		UnityEngine.Debug.Log(GetType().Name + " more apps ad received: " + success);
	}

	/// <summary>
	/// Nothing in the game waits for the interstitial to close, so it is only logged.
	/// </summary>
	protected void OnInterstitialDissmissed()
	{
		UnityEngine.Debug.Log(GetType().Name + " interstitial dismissed");
	}
}
