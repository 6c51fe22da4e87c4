/*
 * Store handlers that turn a ProductEnum into a store purchase and report the outcome through a
 * PurchaseResultData callback. AppleStore drives IOSInAppPurchaseManager and UnibillStore drives
 * Unibiller with the same pattern: the constructor starts initialization, a purchase requested
 * before the store is ready is remembered in buying and tempProductId and started from the ready
 * handler, and a confirmed purchase credits coins through GameManager, sends a recharge request
 * with a shop_id through ConnectionManager, and then calls the stored callback. TestStore skips
 * any store and grants the coins at once. Each store's product id strings must match between its
 * conversion method and its result handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnionAssets.FLE;
using Unibill;

public class AppleStore : StoreBase
{
    /// <summary>
    /// Starts loading the store as soon as it is constructed; outside play mode InitStore does
    /// nothing, so isStoreInited stays false.
    /// </summary>
    public AppleStore() : base()
    {
        isStoreInited = false;
        buying = false;
        tempProductId = string.Empty;
        InitStore();
    }

	#region implemented abstract members of StoreBase

	public override void InitStore ()
	{
        // ClearEvent runs before the handlers are added, so calling InitStore again while loading,
        // as PurchaseItem does, leaves one subscription per handler instead of two.
        if (Application.isPlaying && !isStoreInited)
        {
            ClearEvent();
            // These ids must equal the strings ConvertGeneralProductIdToStoreId returns and the
            // cases in OnVerificationResponce.
            IOSInAppPurchaseManager.instance.addProductId("com.Talnenor.hamsterteamrescure.coins");
            IOSInAppPurchaseManager.instance.addProductId("com.Talnenor.hamsterteamrescure.lotsofcoins");
            IOSInAppPurchaseManager.instance.addProductId("com.Talnenor.hamsterteamrescure.bagofcoins");
            IOSInAppPurchaseManager.instance.addProductId("com.Talnenor.hamsterteamrescure.chestofcoins");
            IOSInAppPurchaseManager.instance.OnTransactionComplete += OnTransactionComplete;
            IOSInAppPurchaseManager.instance.addEventListener("restore_transaction_failed", OnRestoreTransactionFailed);
            IOSInAppPurchaseManager.instance.addEventListener("verification_response", OnVerificationResponce);
            IOSInAppPurchaseManager.instance.addEventListener("store_kit_initialized", OnStoreKitInited);
            IOSInAppPurchaseManager.instance.addEventListener("store_kit_init_failed", OnStoreKitInitedFailed);

            // The load result arrives later through the store_kit_initialized or
            // store_kit_init_failed listener.
            IOSInAppPurchaseManager.instance.loadStore();
        }
		
	}



    /// <summary>
    /// Only one purchase can be pending: a second call before the store is ready overwrites
    /// callback and tempProductId. For example, PurchaseItem(BagOfCoins, cb) on an unready store
    /// sets buying and tempProductId, reruns InitStore, and OnStoreKitInited later buys that id.
    /// </summary>
    public override void PurchaseItem(ProductEnum prodcut, Action<PurchaseResultData> purchaseCallback)
    {
        callback = purchaseCallback;
        string productId = ConvertGeneralProductIdToStoreId(prodcut);

        if (!isStoreInited)
        {
            buying = true;
            tempProductId = productId;
            InitStore();
        }
        else
        {
            // Store already loaded: the purchase starts at once and its outcome arrives through
            // OnTransactionComplete.
            IOSInAppPurchaseManager.instance.buyProduct(productId);
        }
        
    }

	#endregion

    /// <summary>
    /// Maps each ProductEnum to its store id; an unlisted value returns string.Empty.
    /// </summary>
    private string ConvertGeneralProductIdToStoreId(ProductEnum product)
    {
        string storeProductId = string.Empty;

        switch (product)
        {
            case ProductEnum.Coins:
                storeProductId = "com.Talnenor.hamsterteamrescure.coins";
               break;
            case ProductEnum.LotsOfCoins:
                storeProductId = "com.Talnenor.hamsterteamrescure.lotsofcoins";
            break;
            case ProductEnum.BagOfCoins:
                storeProductId = "com.Talnenor.hamsterteamrescure.bagofcoins";
            break;
            case ProductEnum.ChestOfCoins:
                storeProductId = "com.Talnenor.hamsterteamrescure.chestofcoins";
            break;
            default:
            break;
        }

        return storeProductId;
    }

    /// <summary>
    /// Removes only the ready listener so a later ready event cannot re-send the queued purchase;
    /// transaction and verification listeners stay registered.
    /// </summary>
    private void OnStoreKitInited()
    {
        IOSInAppPurchaseManager.instance.removeEventListener("store_kit_initialized", OnStoreKitInited);
        isStoreInited = true;
        if (buying)
        {
            buying = false;
            // An empty id, from an unlisted product, is not sent.
            if (tempProductId != string.Empty)
            {
                IOSInAppPurchaseManager.instance.buyProduct(tempProductId);
            }
        }
    }

    /// <summary>
    /// The message appears only if a purchase was waiting; isStoreInited stays false, so the next
    /// PurchaseItem runs InitStore again.
    /// </summary>
    private void OnStoreKitInitedFailed()
    {
        if (buying)
        {
            buying = false;
            IOSNativePopUpManager.showMessage("Purchase Failed", "Please check your internet connection.");
        }
    }


    /// <summary>
    /// Purchased and Restored both ask for receipt verification and grant nothing yet; coins are
    /// credited only in OnVerificationResponce. Deferred and Failed go straight to the callback,
    /// and any other state is ignored.
    /// </summary>
    private void OnTransactionComplete(IOSStoreKitResponse response)
    {
        Debug.Log("OnTransactionComplete: " + response.productIdentifier);
        Debug.Log("OnTransactionComplete: state: " + response.state);
        Debug.Log("RECIPT: " + response.receipt);

        switch (response.state)
        {
            case InAppPurchaseState.Purchased:
                //[Purchased] - Product is payed.
                                
                IOSInAppPurchaseManager.instance.verifyLastPurchase("https://buy.itunes.apple.com/verifyReceipt");

                break;
            // Unlike UnibillStore, the callback is kept after a deferred or failed result, so a
            // later Purchased event that verifies will call it again.
            case InAppPurchaseState.Deferred:
                //[Deferred] - Requires external action, such as user input.

                if (callback != null)
                {
                    PurchaseResultData deferredResult = new PurchaseResultData();
                    deferredResult.result = PurchaseResultEnum.DEFERRED;
                    callback(deferredResult);
                }

                break;
            case InAppPurchaseState.Failed:
                //[Failed] - An error occured.

                if (callback != null)
                {
                    PurchaseResultData failedResult = new PurchaseResultData();
                    failedResult.result = PurchaseResultEnum.FAILED;
                    callback(failedResult);
                }

                break;
            case InAppPurchaseState.Restored:
                //[Restored] - Previously purchased product is restored.

                IOSInAppPurchaseManager.instance.verifyLastPurchase("https://buy.itunes.apple.com/verifyReceipt");

                break;
        }
    }

    void OnRestoreTransactionFailed()
    {
        
    }

    /// <summary>
    /// A status of 0 is treated as a verified purchase. The product id picks the coin amount and
    /// shop_id; for example the lots-of-coins id adds 356 coins, sets rewardPoints to 356 and sends
    /// shop_id "2".
    /// </summary>
    void OnVerificationResponce(CEvent e)
    {
        // e.data is cast with as, so a payload of another type gives null.
        IOSStoreKitVerificationResponse response = e.data as IOSStoreKitVerificationResponse;

        PurchaseResultData result = new PurchaseResultData();
        Dictionary<string, string> param = new Dictionary<string, string>();
        string strEvent = e.ToString();
        if (response.status == 0)
        {
            result.result = PurchaseResultEnum.PURCHASED;

            Debug.Log("purchase successfully!");

            switch (response.productIdentifier)
            {
                case "com.Talnenor.hamsterteamrescure.coins":
                    GameManager.Instance().ItemSystem.AddCoin(66);
                    param.Add("shop_id", "1");
                    result.rewardPoints = 66;
                    break;
                case "com.Talnenor.hamsterteamrescure.lotsofcoins":
                    GameManager.Instance().ItemSystem.AddCoin(356);
                    result.rewardPoints = 356;
                    param.Add("shop_id", "2");
                    break;
                case "com.Talnenor.hamsterteamrescure.bagofcoins":
                    GameManager.Instance().ItemSystem.AddCoin(1506);
                    result.rewardPoints = 1506;
                    param.Add("shop_id", "3");
                    break;
                case "com.Talnenor.hamsterteamrescure.chestofcoins":
                    result.rewardPoints = 3396;
                    GameManager.Instance().ItemSystem.AddCoin(3396);
                    param.Add("shop_id", "4");
                    break;
            }

            // Sent after the coins are added and before the callback, for every verified purchase.
            ConnectionManager.Instance.SentRechargeRequest(param);

            if (callback != null)
            {
                callback(result);
            }
        }
        else
        {
            // Any nonzero status reports FAILED and credits nothing.
            Debug.Log("purchase failed!");
            
            if (callback != null)
            {
                result.result = PurchaseResultEnum.FAILED;
                callback(result);
            }
        }
        Debug.Log("ORIGINAL JSON ON: " + response.originalJSON);
    }

    /// <summary>
    /// Removing a handler that was never added leaves the event unchanged, so the first InitStore
    /// call can run this too.
    /// </summary>
    void ClearEvent()
    {
        IOSInAppPurchaseManager.instance.OnTransactionComplete -= OnTransactionComplete;
        IOSInAppPurchaseManager.instance.removeEventListener("restore_transaction_failed", OnRestoreTransactionFailed);
        IOSInAppPurchaseManager.instance.removeEventListener("verification_response", OnVerificationResponce);
        IOSInAppPurchaseManager.instance.removeEventListener("store_kit_initialized", OnStoreKitInited);
        IOSInAppPurchaseManager.instance.removeEventListener("store_kit_init_failed", OnStoreKitInitedFailed);
    }
}

public class GooglePlayStore : StoreBase
{
    public GooglePlayStore()
        : base()
    {
        isStoreInited = false;
        buying = false;
        tempProductId = string.Empty;
        InitStore();
    }
    #region implemented abstract members of StoreBase

    public override void InitStore()
    {
    }

    public override void PurchaseItem(ProductEnum product, Action<PurchaseResultData> purchaseCallback)
    {
    }

    #endregion
}

public class MacStore : StoreBase
{
    public MacStore()
        : base()
    {

    }
    #region implemented abstract members of StoreBase

    public override void PurchaseItem(ProductEnum productId, Action<PurchaseResultData> purchaseCallback)
    {
    }

    public override void InitStore()
    {
    }

    #endregion


}

public class TestStore : StoreBase
{
    public TestStore()
        : base()
    {

    }
    #region implemented abstract members of StoreBase

	public override void InitStore ()
	{
	}

    /// <summary>
    /// Credits coins at once with no store and always reports PURCHASED; for example ChestOfCoins
    /// adds 3396 coins and sets rewardPoints to 3396. It sends no recharge request and does not
    /// keep the callback.
    /// </summary>
    public override void PurchaseItem(ProductEnum product, Action<PurchaseResultData> purchaseCallback)
    {
        PurchaseResultData result = new PurchaseResultData();
        result.result = PurchaseResultEnum.PURCHASED;

        switch (product)
        {
            case ProductEnum.Coins:
                GameManager.Instance().ItemSystem.AddCoin(66);
                result.rewardPoints = 66;
                break;
            case ProductEnum.LotsOfCoins:
                GameManager.Instance().ItemSystem.AddCoin(356);
                result.rewardPoints = 356;
                break;
            case ProductEnum.BagOfCoins:
                GameManager.Instance().ItemSystem.AddCoin(1506);
                result.rewardPoints = 1506;
                break;
            case ProductEnum.ChestOfCoins:
                GameManager.Instance().ItemSystem.AddCoin(3396);
                result.rewardPoints = 3396;
                break;
        }

        if (purchaseCallback != null)
        {
            purchaseCallback(result);
        }
    }

    #endregion
}

public class UniPayStore : StoreBase
{
    public UniPayStore()
        : base()
    {

    }
    #region implemented abstract members of StoreBase

    public override void PurchaseItem(ProductEnum productId, Action<PurchaseResultData> purchaseCallback)
    {
    }

    public override void InitStore()
    {
    }

    #endregion


}

public class UnibillStore : StoreBase
{

    /// <summary>
    /// As in AppleStore, construction starts initialization; isStoreInited turns true only in
    /// OnStoreKitInited, after Unibiller raises onBillerReady.
    /// </summary>
    public UnibillStore() : base()
    {
        isStoreInited = false;
        buying = false;
        tempProductId = string.Empty;
        InitStore();
    }

    #region implemented abstract members of StoreBase

    public override void InitStore()
    {
        if (Application.isPlaying)
        {
            if (!isStoreInited)
            {
                // Clearing before registering keeps exactly one subscription per handler when
                // PurchaseItem calls InitStore again before the biller is ready.
                ClearEvents();

                RegisterEvents();
                
                Unibiller.Initialise(null);
            }
        }
    }

    /// <summary>
    /// Same queuing as AppleStore.PurchaseItem: before the biller is ready the id waits in
    /// tempProductId and OnStoreKitInited starts it; afterwards the purchase starts at once.
    /// </summary>
    public override void PurchaseItem(ProductEnum product, Action<PurchaseResultData> purchaseCallback)
    {
        Debug.Log("========== purchaing " + product.ToString());
        callback = purchaseCallback;
        string productId = ConvertGeneralProductIdToStoreId(product);

        if (!isStoreInited)
        {
            buying = true;
            tempProductId = productId;
            InitStore();
        }
        else
        {
            Unibiller.initiatePurchase(productId, string.Empty);
        }        

    }

    /// <summary>
    /// The ids matched here must equal those ConvertGeneralProductIdToStoreId returns, which differ
    /// from AppleStore's. For example the bag-of-coins id adds 1506 coins, sets rewardPoints to
    /// 1506 and sends shop_id "3".
    /// </summary>
    private void OnPurchased(PurchaseEvent e)
    {
        PurchaseResultData successResult = new PurchaseResultData();
        Dictionary<string, string> param = new Dictionary<string, string>();
        successResult.result = PurchaseResultEnum.PURCHASED;
        Debug.Log("purchase successfully: --------------> " + e.PurchasedItem.Id);
        switch (e.PurchasedItem.Id)
        {
            case "com.talnenor.hamsterteamrescure.jaldalix.coins":
                successResult.rewardPoints = 66;
                GameManager.Instance().ItemSystem.AddCoin(66);
                param.Add("shop_id", "1");
                break;
            case "com.talnenor.hamsterteamrescure.jaldalix.lotsofcoins":
                successResult.rewardPoints = 356;
                GameManager.Instance().ItemSystem.AddCoin(356);
                param.Add("shop_id", "2");
                break;
            case "com.talnenor.hamsterteamrescure.jaldalix.bagofcoins":
                successResult.rewardPoints = 1506;
                GameManager.Instance().ItemSystem.AddCoin(1506);
                param.Add("shop_id", "3");
                break;
            case "com.talnenor.hamsterteamrescure.jaldalix.chestofcoins":
                successResult.rewardPoints = 3396;
                GameManager.Instance().ItemSystem.AddCoin(3396);
                param.Add("shop_id", "4");
                break;
        }

        ConnectionManager.Instance.SentRechargeRequest(param);

        // The callback is cleared after use so a further completion event does not report to an
        // earlier caller; buying is reset below.
        if (callback != null)
        {
            callback(successResult);
            callback = null;
        }        
       
        buying = false;
    }

    /// <summary>
    /// Reports FAILED to the pending callback once and clears it; the cancelled and deferred
    /// handlers below follow the same pattern with their own result.
    /// </summary>
    private void OnFailedToPurchase(PurchasableItem item)
    {
        Debug.Log("xxxxxxxxxxxx-----> purchase failed!!!  " + item.Id);
        PurchaseResultData failedResult = new PurchaseResultData();
        failedResult.result = PurchaseResultEnum.FAILED;
        if (callback != null)
        {
            callback(failedResult);
            callback = null;
        }
    }

    /// <summary>
    /// DEFERRED clears the callback, so a later completion for the same item finds no callback to
    /// call.
    /// </summary>
    private void OnDeferred(PurchasableItem item)
    {
        Debug.Log("xxxxxxxxxxxx-----> purchase deferred!!!  " + item.Id);
        PurchaseResultData deferredResult = new PurchaseResultData();
        deferredResult.result = PurchaseResultEnum.DEFERRED;
        if (callback != null)
        {
            callback(deferredResult);
            callback = null;
        }
    }

    private void OnPurchaseCancelled(PurchasableItem item)
    {
        Debug.Log("xxxxxxxxxxxx-----> purchase cancelled!!!  " + item.Id);
        PurchaseResultData cancelledResult = new PurchaseResultData();
        cancelledResult.result = PurchaseResultEnum.CANCELLED;
        if (callback != null)
        {
            callback(cancelledResult);
            callback = null;
        }
    }

    /// <summary>
    /// Unsubscribing makes this run once; the queued purchase, if any, starts only after
    /// isStoreInited is set.
    /// </summary>
    private void OnStoreKitInited(UnibillState state)
    {
        Debug.Log("$$$$$$$$$$$$$$$$$$$$$$$$ inited!! " + state.ToString());
        Unibiller.onBillerReady -= OnStoreKitInited;
        isStoreInited = true;
        if (buying)
        {
            // buying is cleared before the purchase is sent so the queued id is started at most
            // once.
            buying = false;
            if (tempProductId != string.Empty)
            {
                Unibiller.initiatePurchase(tempProductId, string.Empty);
            }
        }
    }

    /// <summary>
    /// Returns string.Empty for an unlisted product, which OnStoreKitInited skips.
    /// </summary>
    protected string ConvertGeneralProductIdToStoreId(ProductEnum product)
    {
        string storeProductId = string.Empty;

        switch (product)
        {
            case ProductEnum.Coins:
            storeProductId = "com.talnenor.hamsterteamrescure.jaldalix.coins";
            break;
            case ProductEnum.LotsOfCoins:
            storeProductId = "com.talnenor.hamsterteamrescure.jaldalix.lotsofcoins";
            break;
            case ProductEnum.BagOfCoins:
            storeProductId = "com.talnenor.hamsterteamrescure.jaldalix.bagofcoins";
            break;
            case ProductEnum.ChestOfCoins:
            storeProductId = "com.talnenor.hamsterteamrescure.jaldalix.chestofcoins";
            break;
            default:
            break;
        }
        
        return storeProductId;
    }

    #endregion

    /// <summary>
    /// Must be undone by ClearEvents before being called again, or each handler would be subscribed
    /// twice.
    /// </summary>
    void RegisterEvents()
    {
        Unibiller.onBillerReady += OnStoreKitInited;
        Unibiller.onPurchaseCancelled += OnPurchaseCancelled;
        Unibiller.onPurchaseFailed += OnFailedToPurchase;
        Unibiller.onPurchaseCompleteEvent += OnPurchased;
        Unibiller.onPurchaseDeferred += OnDeferred;
    }

    private void ClearEvents()
    {
        Unibiller.onBillerReady -= OnStoreKitInited;
        Unibiller.onPurchaseCancelled -= OnPurchaseCancelled;
        Unibiller.onPurchaseFailed -= OnFailedToPurchase;
        Unibiller.onPurchaseCompleteEvent -= OnPurchased;
        Unibiller.onPurchaseDeferred -= OnDeferred;
    }
}
