using UnityEngine;
using System;
using System.IO;
using LitJson;

/// <summary>
/// Reads the game config (device, store, ads, rate-me, notifications and their toggles) from its
/// JSON text, shipped in Resources/GameConfig/&lt;config name&gt; or sent by the config server, and
/// builds the store, ad and rate-me objects it names. Toggles are the text "true" or "1" for on.
/// </summary>
public class ConfigDataCenter
{
	private const string LOCAL_CONFIG_PATH = "GameConfig/";

	private static ConfigDataCenter _instance;

	public static ConfigDataCenter GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ConfigDataCenter();
		}
		return _instance;
	}

	/// <summary>
	/// The shipped config of GameConfigManager's current config name. Without one, nothing is
	/// configured: no store, no ads and every toggle off.
	/// </summary>
	public GameConfigData GetCurrentLocalGameConfigData()
	{
		string text = GetCurrentLocalConfigInfo();
		if (text == string.Empty)
		{
			Debug.LogError("Game config not found: " + LOCAL_CONFIG_PATH + GameConfigManager.Instance.currentConfigName);
			return new GameConfigData();
		}
		Debug.Log("Game config read: " + LOCAL_CONFIG_PATH + GameConfigManager.Instance.currentConfigName);
		return GetConfigDataByRemoteInfo(text);
	}

	public GameConfigData GetConfigDataByRemoteInfo(string remoteInfo)
	{
		return ToConfigData(JsonMapper.ToObject<GameConfigJsonData>(remoteInfo));
	}

	/// <summary>
	/// The text of the shipped config of the current config name; empty when there is none.
	/// </summary>
	public string GetCurrentLocalConfigInfo()
	{
		TextAsset textAsset = Resources.Load(LOCAL_CONFIG_PATH + GameConfigManager.Instance.currentConfigName.ToString()) as TextAsset;
		if (textAsset == null)
		{
			return string.Empty;
		}
		return textAsset.text;
	}

	/// <summary>
	/// Writes the config in use as the config file of the current config name, under the project's
	/// Resources/GameConfig folder (GameConfigManager.filePath); used from the editor.
	/// </summary>
	public void CreatePlayerDataFromTemplate()
	{
		GameConfigManager manager = GameConfigManager.Instance;
		string folder = Application.dataPath + manager.filePath;
		Directory.CreateDirectory(folder);
		string path = folder + manager.currentConfigName.ToString() + ".txt";
		File.WriteAllText(path, JsonMapper.ToJson(ToJsonData(manager.configData)));
		Debug.Log("Game config written to " + path);
	}

	private GameConfigData ToConfigData(GameConfigJsonData json)
	{
		GameConfigData data = new GameConfigData();
		data.deviceEnum = json.device;
		data.storeType = json.store;
		data.store = CreateStore(json.store);
		data.InterstitialType = json.interstitial;
		data.Interstitial = CreateAdvertisement(json.interstitial, json.interstitialKey, json.interstitialSecret);
		data.bannerType = json.banner;
		data.banner = CreateAdvertisement(json.banner, json.bannerKey, json.bannerSecret);
		data.offerWallType = json.offerwall;
		data.offerWall = CreateAdvertisement(json.offerwall, json.offerWallKey, json.offerWallSecret);
		data.notifyType = json.notify;
		data.rateMeType = json.rate;
		data.rateMe = CreateRateMe(json.rate);
		data.toggleInterstitial = ToBool(json.toggleInterstitial);
		data.toggleBanner = ToBool(json.toggleBanner);
		data.toggleOfferWall = ToBool(json.toggleOfferWall);
		data.toggleRateMe = ToBool(json.toggleRateMe);
		data.toggleNotify = ToBool(json.toggleNotify);
		data.interstitialKey = json.interstitialKey;
		data.interstitialSecret = json.interstitialSecret;
		data.bannerKey = json.bannerKey;
		data.bannerSecret = json.bannerSecret;
		data.offerWallKey = json.offerWallKey;
		data.offerWallSecret = json.offerWallSecret;
		return data;
	}

	private GameConfigJsonData ToJsonData(GameConfigData data)
	{
		GameConfigJsonData json = new GameConfigJsonData();
		json.device = data.deviceEnum;
		json.store = data.storeType;
		json.interstitial = data.InterstitialType;
		json.banner = data.bannerType;
		json.offerwall = data.offerWallType;
		json.rate = data.rateMeType;
		json.notify = data.notifyType;
		json.toggleInterstitial = data.toggleInterstitial ? "true" : "false";
		json.toggleBanner = data.toggleBanner ? "true" : "false";
		json.toggleOfferWall = data.toggleOfferWall ? "true" : "false";
		json.toggleRateMe = data.toggleRateMe ? "true" : "false";
		json.toggleNotify = data.toggleNotify ? "true" : "false";
		json.interstitialKey = data.interstitialKey;
		json.interstitialSecret = data.interstitialSecret;
		json.bannerKey = data.bannerKey;
		json.bannerSecret = data.bannerSecret;
		json.offerWallKey = data.offerWallKey;
		json.offerWallSecret = data.offerWallSecret;
		return json;
	}

	private StoreBase CreateStore(StoreEnum store)
	{
		switch (store)
		{
			case StoreEnum.AppStore:
				return new AppleStore();
			case StoreEnum.MacStore:
				return new MacStore();
			case StoreEnum.GooglePlayStore:
				return new GooglePlayStore();
			case StoreEnum.UnibillStore:
				return new UnibillStore();
			case StoreEnum.TestStore:
				return new TestStore();
		}
		return null;
	}

	/// <summary>
	/// TapJoy has no adapter, so it gives null like None.
	/// </summary>
	private AdvertisementBase CreateAdvertisement(AdvertisementEnum type, string key, string secret)
	{
		switch (type)
		{
			case AdvertisementEnum.Chartboost:
				return new AdvChartboost(key, secret);
			case AdvertisementEnum.AdMob:
				return new AdvAdMob(key, secret);
			case AdvertisementEnum.TapForTap:
				return new AdvTap4Tap(key);
		}
		return null;
	}

	private RateMeBase CreateRateMe(RateMeEnum type)
	{
		switch (type)
		{
			case RateMeEnum.AppStore:
				return new RateMeAppStore();
			case RateMeEnum.GooglePlay:
				return new RateMeGooglePlay();
		}
		return null;
	}

	private bool ToBool(string text)
	{
		return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) || text == "1";
	}
}
