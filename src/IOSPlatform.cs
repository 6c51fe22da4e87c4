/*
 * Implements the platform interface for iOS with three features: a rate-us popup that can grant
 * coins, local notifications, and coin purchases through the in-app purchase manager. A purchase
 * starts in PurchaseItem, which loads the store first if needed. OnTransactionComplete then asks
 * for receipt verification, and OnVerificationResponce grants coins and sends a recharge request
 * to the server. Store readiness, a pending purchase and its product ID are static, so every
 * instance shares them.
 */
using System.IO;
using UnityEngine;
using VoxelBusters.NativePlugins;
using System.Collections.Generic;

public class IOSPlatform : PlatformBase, PlatformInterface
{
	//apple in-app purchase need this
	private static bool isStoreInited;
	/// <summary>
	/// Set when PurchaseItem had to load the store first, so that OnStoreKitInited buys _productId
	/// once the store is ready.
	/// </summary>
	private static bool isBuy;
	private static string _productId;

	public IOSPlatform()
	{
		// Because these flags are static, creating any instance resets them for all instances.
		isStoreInited = false;
		isBuy = false;
	}

	public void RateMe()
	{
        string ratePopUpTitle = Language.Get("RatePopUpTitle");
        string ratePopUpContent = Language.Get("RatePopUpContent");
        IOSRateUsPopUp event_handler = IOSRateUsPopUp.Create(ratePopUpTitle, ratePopUpContent);
        event_handler.OnComplete += OnRatePopUpClose;
    }

    private void OnRatePopUpClose(IOSDialogResult e) {
        // The result is matched by its ToString text. Rating grants 60 coins and, like declining,
        // turns off further prompts, while remind leaves prompting on.
        switch (e.ToString())
        {
            case "RATED":
                GameManager.Instance().ItemSystem.AddCoin(60);
                ConnectionManager.Instance.ratePopUpEnabled = false;
                break;
            case "REMIND":
                
                break;
            case "DECLINED":
                ConnectionManager.Instance.ratePopUpEnabled = false;
                break;
            default:
                break;
        }
    }

	public void ScheduledNotification(int time, string message)
	{
		ISN_Singleton<IOSNotificationController>.instance.ScheduleNotification(time, message, false, 0);   
	}

	public void CancelAllNotifications()
	{
		ISN_Singleton<IOSNotificationController>.instance.CancelNotifications();
	}

	public void PurchaseItem(string productId)
	{
		_productId = productId;
		// Before the store is ready, the request is remembered and InitStore is started. Only the
		// latest product ID is kept, so several calls before loading finishes lead to one purchase
		// of the last product.
		if (isStoreInited) 
		{
			IOSInAppPurchaseManager.instance.buyProduct(productId);
		}else
		{
			isBuy = true;
			InitStore();
		}
	}
	
	public void InitStore()
	{
		// Runs only until the store reports ready. ClearEvent first removes every handler, so
		// calling this again while loading is pending does not register them twice.
		if (isStoreInited == false) {
			ClearEvent();
			IOSInAppPurchaseManager.instance.addProductId("com.Talnenor.hamsterteamrescure.coins");
			IOSInAppPurchaseManager.instance.addProductId("com.Talnenor.hamsterteamrescure.lotsofcoins");
			IOSInAppPurchaseManager.instance.addProductId("com.Talnenor.hamsterteamrescure.bagofcoins");
			IOSInAppPurchaseManager.instance.addProductId("com.Talnenor.hamsterteamrescure.chestofcoins");
			IOSInAppPurchaseManager.instance.OnTransactionComplete += OnTransactionComplete;
			IOSInAppPurchaseManager.instance.addEventListener ("restore_transaction_failed", OnRestoreTransactionFailed);
			IOSInAppPurchaseManager.instance.addEventListener ("verification_response", OnVerificationResponce);
			IOSInAppPurchaseManager.instance.addEventListener ("store_kit_initialized", OnStoreKitInited);
			IOSInAppPurchaseManager.instance.addEventListener ("store_kit_init_failed", OnStoreKitInitedFailed);
			// The outcome of loading arrives through OnStoreKitInited or OnStoreKitInitedFailed.
			IOSInAppPurchaseManager.instance.loadStore();
		}
	}

    private void ClearEvent()
    {
        IOSInAppPurchaseManager.instance.OnTransactionComplete -= OnTransactionComplete;
        IOSInAppPurchaseManager.instance.removeEventListener("restore_transaction_failed", OnRestoreTransactionFailed);
        IOSInAppPurchaseManager.instance.removeEventListener("verification_response", OnVerificationResponce);
        IOSInAppPurchaseManager.instance.removeEventListener("store_kit_initialized", OnStoreKitInited);
        IOSInAppPurchaseManager.instance.removeEventListener("store_kit_init_failed", OnStoreKitInitedFailed);
    }

    private void OnTransactionComplete(IOSStoreKitResponse response)
	{
		Debug.Log("OnTransactionComplete: " + response.productIdentifier);
		Debug.Log("OnTransactionComplete: state: " + response.state.ToString());
		Debug.Log("RECIPT: " + response.receipt);

		// Purchased and restored transactions are sent for receipt verification at Apple's
		// production endpoint, while deferred and failed ones are only logged.
		switch (response.state) {
		case InAppPurchaseState.Purchased:
		case InAppPurchaseState.Restored:
			IOSInAppPurchaseManager.instance.verifyLastPurchase ("https://buy.itunes.apple.com/verifyReceipt");
			break;
		case InAppPurchaseState.Deferred:
			break;
		case InAppPurchaseState.Failed:
			break;
		default:
			break;
		}

		// The status popup is shown for every state, including failed.
		IOSNativePopUpManager.showMessage("Store Kit Response", "product " + response.productIdentifier + " state: " + response.state.ToString());
	}

	private static void OnRestoreTransactionFailed()
	{
		IOSNativePopUpManager.showMessage ("Fail", "Restore Failed");
	}
	
	private static void OnVerificationResponce(UnionAssets.FLE.CEvent e)
	{
		IOSStoreKitVerificationResponse response = e.data as IOSStoreKitVerificationResponse;
		
		IOSNativePopUpManager.showMessage("Verification", "Transaction verification status: " + response.status.ToString());

        Dictionary<string, string> post = new Dictionary<string, string>();

		string restore_data  = e.ToString();

		// Status 0 is Apple's code for a valid receipt. Each known product adds its coin amount
		// and a shop_id from 1 to 4; for example, the chest-of-coins product adds 3396 coins and
		// shop_id 4.
		if(response.status == 0)
		{
			Debug.Log ("purchase successfully!");
            switch (response.productIdentifier)
            {
                case "com.Talnenor.hamsterteamrescure.coins":
                    GameManager.Instance().ItemSystem.AddCoin(66);
                    post.Add("shop_id", "1");
                    break;
                case "com.Talnenor.hamsterteamrescure.lotsofcoins":
                    GameManager.Instance().ItemSystem.AddCoin(356);
                    post.Add("shop_id", "2");
                    break;
                case "com.Talnenor.hamsterteamrescure.bagofcoins":
                    GameManager.Instance().ItemSystem.AddCoin(1506);
                    post.Add("shop_id", "3");
                    break;
                case "com.Talnenor.hamsterteamrescure.chestofcoins":
                    GameManager.Instance().ItemSystem.AddCoin(3396);
                    post.Add("shop_id", "4");
                    break;
            }
            // Sent for any zero status, even when the product matched no case and post is empty.
            ConnectionManager.Instance.SentRechargeRequest(post);
		}else
		{
			Debug.Log("purchase failed!");
		}
		
		Debug.Log ("ORIGINAL JSON ON: " + response.originalJSON);
	}

	private static void OnStoreKitInited()
	{
		// The listener removes itself, so any later store_kit_initialized event is ignored.
		IOSInAppPurchaseManager.instance.removeEventListener("store_kit_initialized" , OnStoreKitInited);
		isStoreInited = true;
		if(isBuy)
		{
			isBuy = false;
			IOSInAppPurchaseManager.instance.buyProduct(_productId);
		}
	}

	private static void OnStoreKitInitedFailed()
	{
		// The user is warned only if a purchase was waiting. isStoreInited stays false, so the
		// next PurchaseItem tries to load the store again.
		if(isBuy)
		{
			isBuy = false;
            IOSNativePopUpManager.showMessage("Purchase Failed", "Please check your internet connection.");
        }
	}

	public void Login()
	{
	}

	public void GetOpenID()
	{
	}

	public override void Share()
	{
	}

	public void LogOut()
	{
	}
}
