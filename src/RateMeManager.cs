/*
 * Lazily created singleton that shows the native rate-us popup and turns its result, read from the
 * result's ToString text, into RateMeResultEnum for the caller's callback.
 */
using System;
using System.IO;
using UnityEngine;
using VoxelBusters.NativePlugins;
using SimpleJSON;

public class RateMeManager : ManagerBase
{
	private Action<RateMeResultEnum> callback;
	private static RateMeManager _instance;
	
	public RateMeManager()
	{

	}
	
	public static RateMeManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new RateMeManager();
		}
		return _instance;
	}

	public void RateMe(string title, string content, Action<RateMeResultEnum> rateCallback)
	{
		Debug.Log("------RateMe------");
		// Only one callback is stored, so a second RateMe call made before the first popup closes
		// makes both popups report to the newer callback.
		callback = rateCallback;

		IOSRateUsPopUp event_handler 		= IOSRateUsPopUp.Create (title, content);
		event_handler.OnComplete += OnRatePopUpClose;
	}
	
	public void OnRatePopUpClose(IOSDialogResult r) {
		RateMeResultEnum resultEnum = RateMeResultEnum.NONE;
		switch (r.ToString())
		{
		case "RATED":
			resultEnum = RateMeResultEnum.RATED;
			break;
		case "REMIND":
			resultEnum = RateMeResultEnum.REMIND;
			break;
		case "DECLINED":
			resultEnum = RateMeResultEnum.DECLINED;
			break;
		// Any other text leaves NONE, which is still passed to the callback.
		default:
			break;
		}

		if(callback != null)
		{
			callback(resultEnum);
		}
	}
}
