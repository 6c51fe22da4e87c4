/*
 * Wraps the interstitial, banner and offer-wall ad objects from the game config behind one lazily
 * created shared instance. The constructor reads all three through the base class's config
 * manager, so that manager must be reachable when GetInstance is first called. Interstitial loads
 * report back through a callback that stores the result in adLoadingSuccessfully.
 */
using UnityEngine;

public class AdvertisementManager : ManagerBase
{
    private AdvertisementBase interstitialAd;

    private AdvertisementBase bannerAd;

    private AdvertisementBase offerWallAd;

    /// <summary>
    /// False when the config supplied no banner object, otherwise that object's own initialized
    /// flag.
    /// </summary>
    public bool bannerAdInited
    {
        get
        {
            return bannerAd != null ? bannerAd.initialized : false;
        }
    }

    public bool offerWallAdInited
    {
        get
        {
            return offerWallAd != null ? offerWallAd.initialized : false;
        }
    }


    

    public bool _bannerAdInited = false;

    public bool _offerWallAdInited = false;
    public bool adLoadingSuccessfully = false;


    private static AdvertisementManager _instance;
    public static AdvertisementManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AdvertisementManager();
          
        }

        return _instance;
    }

    public AdvertisementManager() : base()
    {
        adLoadingSuccessfully = false;
        interstitialAd = GetGameConfigManager().configData.Interstitial;
        bannerAd = GetGameConfigManager().configData.banner;
        offerWallAd = GetGameConfigManager().configData.offerWall;
    }

    public void LoadInterstitialAd(bool toogleImmediatelyShow)
    {
        // Cleared first so anyone polling the flag sees false until this load's callback reports.
        adLoadingSuccessfully = false;
        interstitialAd.OnRecivedInterstitialAdComplete += OnReciveInterstitialAd;
        interstitialAd.LoadInterstitialAd(toogleImmediatelyShow);
    }

    private void OnReciveInterstitialAd(bool success)
    {
        adLoadingSuccessfully = success;
        // Removing the subscription added in LoadInterstitialAd means one load result is handled
        // once.
        interstitialAd.OnRecivedInterstitialAdComplete -= OnReciveInterstitialAd;
    }

    public void ShowInterstitialAd()
    {
        interstitialAd.ShowInterstitialAd();
    }

    public void LoadOfferWall()
    {
        offerWallAd.LoadOfferwall(true);
    }

    public void ShowOfferWall()
    {
        offerWallAd.ShowOfferwall();
    }
}
