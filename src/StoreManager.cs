using System;
using UnityEngine;

/// <summary>
/// Buys coin packs through the store that the game config names (GameConfigData.store, created
/// from its StoreEnum when the config is read).
/// </summary>
public class StoreManager : ManagerBase
{
    private StoreBase store;

    private static StoreManager _instance;
    public static StoreManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new StoreManager();
        }

        return _instance;
    }

    public StoreManager() : base()
    {
        store = GetGameConfigManager().configData.store;
    }

    public void PurchaseItem(ProductEnum product, Action<PurchaseResultData> purchaseCallback)
    {
        store.PurchaseItem(product, purchaseCallback);
    }
}
