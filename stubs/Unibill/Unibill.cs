// Stand-in for Unibill: no store here, so a purchase fails unless a test sets the next one to succeed; answers arrive next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unibill { internal class __NamespaceOnly { } }

public class ProductDefinition { }

public enum UnibillState { SUCCESS }

public class PurchasableItem
{
    internal PurchasableItem(string id) { Id = id; }

    public string Id { get; private set; }
}

public class PurchaseEvent
{
    internal PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }

    public PurchasableItem PurchasedItem { get; private set; }
}

public class Unibiller
{
    // Whether the next initiatePurchase succeeds; a test sets it. Used once, then back to false.
    public static bool nextPurchaseSucceeds;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    /// <summary>
    /// The cancelled and deferred events are never raised by this stub, while the real Unibill
    /// raises them when the buyer cancels or a purchase is held for approval.
    /// </summary>
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseDeferred;

    private static bool initialised;

    public static void Initialise(List<ProductDefinition> runtimeProducts = null)
    {
        Debug.Log("Unibiller.Initialise");
        UnibillCallbacks.Post(delegate
        {
            initialised = true;
            if (onBillerReady != null)
            {
                onBillerReady(UnibillState.SUCCESS);
            }
        });
    }

    public static void initiatePurchase(string purchasableId, string developerPayload = "")
    {
        bool success = nextPurchaseSucceeds && initialised;
        nextPurchaseSucceeds = false;
        Debug.Log("Unibiller.initiatePurchase " + purchasableId + " -> " + (success ? "purchased" : "failed"));
        PurchasableItem item = new PurchasableItem(purchasableId);
        UnibillCallbacks.Post(delegate
        {
            if (success)
            {
                if (onPurchaseCompleteEvent != null)
                {
                    onPurchaseCompleteEvent(new PurchaseEvent(item));
                }
            }
            else if (onPurchaseFailed != null)
            {
                onPurchaseFailed(item);
            }
        });
    }
}

// Hidden object that delivers Unibill's answers on the main loop, one frame after the call.
internal class UnibillCallbacks : MonoBehaviour
{
    private static UnibillCallbacks runner;
    private readonly List<Action> pending = new List<Action>();

    public static void Post(Action a)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("UnibillCallbacks");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<UnibillCallbacks>();
        }
        runner.pending.Add(a);
    }

    void Update()
    {
        Action[] due = pending.ToArray();
        pending.Clear();
        foreach (Action a in due)
        {
            a();
        }
    }
}
