// Stand-in for Unibill (Outlaw Games).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- Unibill (Outlaw Games) ----
namespace Unibill { internal class __NamespaceOnly { } }
public class Unibiller
{
    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseDeferred;
    public static event Action<PurchasableItem> onPurchaseRefunded;
    public static void Initialise(List<ProductDefinition> runtimeProducts = null) => throw new System.NotImplementedException();
    public static void initiatePurchase(string purchasableId, string developerPayload = "") => throw new System.NotImplementedException();
    public static void initiatePurchase(PurchasableItem purchasable, string developerPayload = "") => throw new System.NotImplementedException();
}
public class ProductDefinition { }
public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }
public class PurchasableItem
{
    public string Id { get; }
    public string name { get; }
    public string localizedPriceString { get; }
}
public class PurchaseEvent
{
    public PurchasableItem PurchasedItem { get; }
    public string Receipt { get; }
    public string TransactionId { get; }
}

