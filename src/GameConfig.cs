/*
 * Two plain field holders describe the game's platform setup: the chosen device, store, ad,
 * notification and rate-me options, whether each feature is on, and the ad keys. The second class
 * mirrors the first but keeps toggles as strings and holds no service objects, so code filling the
 * first from it must turn those strings into bools itself.
 */
using UnityEngine;
using LitJson;

public class GameConfigData{
	
	//端末の設定
	public DeviceEnum deviceEnum;
	//使ってるストア
	public StoreEnum storeType;
	/// <summary>
	/// Each enum sits beside its object, but nothing here keeps the two in step.
	/// </summary>
	public StoreBase store;
	//使ってるインタースティシャル広告
	public AdvertisementEnum InterstitialType;
	public AdvertisementBase Interstitial;
	//使ってるバナー広告
	public AdvertisementEnum bannerType;
	public AdvertisementBase banner;
	//使ってるオファーウォール
	public AdvertisementEnum offerWallType;
	public AdvertisementBase offerWall;
	//使ってるプッシュ通知
	public NotifyEnum notifyType;
	public NotifyBase notify;
	//使ってるレイトミー通知
	public RateMeEnum rateMeType;
	public RateMeBase rateMe;

	//要素のトグル
	public bool toggleInterstitial;
	public bool toggleBanner;
	public bool toggleOfferWall;
	public bool toggleNotify;
	public bool toggleRateMe;

	//インタースティシャル広告のキー情報
	public string interstitialKey;
	public string interstitialSecret;
	//バナー広告のキー情報
	public string bannerKey;
	public string bannerSecret;
	//オファーウォールのキー情報
	public string offerWallKey;
	public string offerWallSecret;
}

public class GameConfigJsonData{
	
	public DeviceEnum device;
	public StoreEnum store;
	public AdvertisementEnum interstitial;
	public AdvertisementEnum banner;
	public AdvertisementEnum offerwall;
	public RateMeEnum rate;
	public NotifyEnum notify;
	
	/// <summary>
	/// These toggles are strings, unlike the bool toggles of GameConfigData.
	/// </summary>
	public string toggleInterstitial;
	public string toggleBanner;
	public string toggleOfferWall;
	public string toggleRateMe;
	public string toggleNotify;
	
	public string interstitialKey;
	public string interstitialSecret;
	public string bannerKey;
	public string bannerSecret;
	public string offerWallKey;
	public string offerWallSecret;
}
