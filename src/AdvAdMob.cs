/// <summary>
/// Implements every AdvertisementBase operation as a no-op: the constructor discards its key and
/// secret, load, show, offerwall-point and destroy calls return without acting, and interstitial
/// availability is always reported false.
/// </summary>
public class AdvAdMob:	AdvertisementBase
{
	public AdvAdMob(string key,string secret)
	{

	}

	public override bool IsInterstitialavailable()
	{
		return false;
	}

	public override void GetOfferWallPoints()
	{
	}

	public override void OnDestroy()
	{
	}

	public override void LoadInterstitialAd(bool toggleImmediatelyShow)
	{
	}

	public override void ShowInterstitialAd()
	{
	}

	public override void LoadMoreAppsAd(bool toggleImmediatelyShow)
	{
	}

	public override void ShowMoreAppsAd()
	{
	}

	public override void LoadOfferwall(bool toggleImmediatelyShow)
	{
	}

	public override void ShowOfferwall()
	{
	}

	public override void LoadVideo(bool toggleImmediatelyShow)
	{
	}

	public override void ShowVideo()
	{
	}
}
