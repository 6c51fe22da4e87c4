/*
 * Drives two interstitial ad providers from one scene. Start gets each provider, either building
 * it or reusing the one held by GameConfigManager, subscribes to its load result and schedules a
 * first load three seconds later. Each button click shows that provider's ad and queues a reload
 * one second later, and a failed load is retried at once. Update shows or hides each button every
 * frame, depending on whether its provider reports an ad ready.
 */
using UnityEngine;

public class AdvShower : MonoBehaviour 
{
	private AdvertisementBase chartboost, tapFortap;
	
	public Transform TapForTap_Button;
	public Transform Chartboost_Button;
	
	/// <summary>
	/// InitAdvs must run before the delayed load and before the first Update, because both of them
	/// read the two providers.
	/// </summary>
	void Start() 
	{
		// Init advs
		InitAdvs();
		
		// load advs after 3 seconds.
		ScheduledTaskManager.main.WaitFor( 3 ) .Then(delegate{
			tapFortap.LoadInterstitialAd(false);
			chartboost.LoadInterstitialAd(false);
		});
		
		// Registry button event.
		UIEventListener.Get(TapForTap_Button.gameObject).onClick += TapForTapButtonHandle;
		UIEventListener.Get(Chartboost_Button.gameObject).onClick += ChartboostButtonHandle;
	}
	
	private void InitAdvs()
	{
		if(!GameConfigManager.Instance.chartboostInited)
		{
			chartboost = new AdvChartboost(GameConfigManager.Instance.interstitialKey,
				GameConfigManager.Instance.interstitialSecret);
		}
		else
		{
			chartboost = GameConfigManager.Instance.chartboost;
		}
		// The handler is attached whichever branch supplied the instance, so a reused provider
		// also reports back here.
		chartboost.OnRecivedInterstitialAdComplete += OnChartboostInterstitialRecived;
		
		if(!GameConfigManager.Instance.tap4TapInited)
		{
			tapFortap = new AdvTap4Tap("YOUR_TAPFORTAP_API_KEY");
		}
		else
		{
			tapFortap = GameConfigManager.Instance.tapForTap;
		}
		
		tapFortap.OnRecivedInterstitialAdComplete += OnTapForTapInterstitialRecived;
	}
	
	private void TapForTapButtonHandle(GameObject go)
	{
		ShowTapForTapAd();
		Debug.Log("Show tap for tap Ad");
	}
	
	private void ChartboostButtonHandle(GameObject go)
	{
		ShowChartboostAd();
		Debug.Log("Show Chartboost ad");
	}
	
	private void ShowTapForTapAd()
	{
		tapFortap.ShowInterstitialAd();
		
		ScheduledTaskManager.main.WaitFor(1.0f) .Then(delegate{
			tapFortap.LoadInterstitialAd(false);
		});
	}
	
	private void ShowChartboostAd()
	{
		chartboost.ShowInterstitialAd();
		
		ScheduledTaskManager.main.WaitFor(1.0f) .Then(delegate{
			chartboost.LoadInterstitialAd(false);
		});
	}
	
	
	private void OnChartboostInterstitialRecived(bool success)
	{
		// Only failures trigger a reload here; a successful load is picked up by Update through
		// IsInterstitialavailable.
		if(!success){
			Debug.Log("Load chartboost interstitial again.");
			chartboost.LoadInterstitialAd(false);
		}
	}
	
	
	private void OnTapForTapInterstitialRecived(bool success)
	{
		if(!success){
			Debug.Log("Load tapfortap interstitial again.");
			tapFortap.LoadInterstitialAd(false);
		}
	}
	
	void Update()
	{
		// The activeSelf checks mean SetActive is called only when the button's state actually
		// changes.
		if(chartboost.IsInterstitialavailable())
		{
			if(!Chartboost_Button.gameObject.activeSelf)
			{
				Chartboost_Button.gameObject.SetActive(true);
			}
		}
		else
		{
			if(Chartboost_Button.gameObject.activeSelf)
			{
				Chartboost_Button.gameObject.SetActive(false);
			}
		}
		
		if(tapFortap.IsInterstitialavailable())
		{
			if(!TapForTap_Button.gameObject.activeSelf)
			{
				TapForTap_Button.gameObject.SetActive(true);
			}
		}
		else
		{
			if(TapForTap_Button.gameObject.activeSelf)
			{
				TapForTap_Button.gameObject.SetActive(false);
			}
		}
	}
}
