// Stand-in for IOS Native (UnionAssets.FLE events, StoreKit, pop-ups, rate dialog, notifications): no App Store here, so purchases are not paid unless a test sets a state.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
    public delegate void EventHandlerFunction();
    public delegate void DataEventHandlerFunction(CEvent e);

    public class CEvent
    {
        public CEvent(object data)
        {
            this.data = data;
        }

        public object data { get; private set; }
    }

    public class EventDispatcher : MonoBehaviour
    {
        private readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

        public void addEventListener(string eventName, EventHandlerFunction handler) { Add(eventName, handler); }
        public void addEventListener(string eventName, DataEventHandlerFunction handler) { Add(eventName, handler); }
        public void removeEventListener(string eventName, EventHandlerFunction handler) { Remove(eventName, handler); }
        public void removeEventListener(string eventName, DataEventHandlerFunction handler) { Remove(eventName, handler); }

        public void dispatch(string eventName, object data = null)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(eventName, out list))
            {
                return;
            }
            foreach (Delegate handler in list.ToArray())
            {
                if (handler is EventHandlerFunction)
                {
                    ((EventHandlerFunction)handler)();
                }
                else
                {
                    ((DataEventHandlerFunction)handler)(new CEvent(data));
                }
            }
        }

        private void Add(string eventName, Delegate handler)
        {
            if (!listeners.ContainsKey(eventName))
            {
                listeners[eventName] = new List<Delegate>();
            }
            listeners[eventName].Add(handler);
        }

        private void Remove(string eventName, Delegate handler)
        {
            if (listeners.ContainsKey(eventName))
            {
                listeners[eventName].Remove(handler);
            }
        }
    }
}

public class ISN_Singleton<T> : UnionAssets.FLE.EventDispatcher where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
            }
            return _instance;
        }
    }
}

public enum InAppPurchaseState { Purchased, Restored, Deferred, Failed }

public class IOSStoreKitResponse
{
    public string productIdentifier;
    public InAppPurchaseState state;
    public string receipt;
}

public class IOSStoreKitVerificationResponse
{
    public int status;
    public string productIdentifier;
    public string originalJSON;
}

// Answers arrive on the next frame, from Update, through the events the game listens on.
public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
    // The state the next buyProduct answers with; a test sets it. Used once, then back to Failed.
    public InAppPurchaseState nextPurchaseState = InAppPurchaseState.Failed;

    public event Action<IOSStoreKitResponse> OnTransactionComplete;

    private readonly List<string> productIds = new List<string>();
    private readonly List<Action> pending = new List<Action>();
    private bool storeLoaded;
    private IOSStoreKitResponse lastTransaction;

    public void addProductId(string productId)
    {
        Debug.Log("IOSInAppPurchaseManager.addProductId " + productId);
        if (!productIds.Contains(productId))
        {
            productIds.Add(productId);
        }
    }

    /// <summary>
    /// No product data is asked for here. One frame later the store simply counts as loaded and
    /// store_kit_initialized is dispatched, whereas the plugin first requests the added products
    /// from the App Store.
    /// </summary>
    public void loadStore()
    {
        Debug.Log("IOSInAppPurchaseManager.loadStore (" + productIds.Count + " products)");
        pending.Add(delegate
        {
            storeLoaded = true;
            dispatch("store_kit_initialized");
        });
    }

    /// <summary>
    /// The answer comes from nextPurchaseState, or Failed if the store has not loaded or the id was
    /// never added. The plugin instead opens the App Store purchase, where the user and the payment
    /// decide.
    /// </summary>
    public void buyProduct(string productId)
    {
        InAppPurchaseState state = nextPurchaseState;
        nextPurchaseState = InAppPurchaseState.Failed;
        if (!storeLoaded || !productIds.Contains(productId))
        {
            state = InAppPurchaseState.Failed;
        }
        Debug.Log("IOSInAppPurchaseManager.buyProduct " + productId + " -> " + state);

        IOSStoreKitResponse response = new IOSStoreKitResponse();
        response.productIdentifier = productId;
        response.state = state;
        response.receipt = IsPaid(state) ? "stand-in receipt: " + productId : string.Empty;
        pending.Add(delegate
        {
            lastTransaction = response;
            if (OnTransactionComplete != null)
            {
                OnTransactionComplete(response);
            }
        });
    }

    // Checks the last transaction's receipt; only a paid one from this store passes (status 0).
    // Nothing is sent to the given address.
    public void verifyLastPurchase(string url)
    {
        Debug.Log("IOSInAppPurchaseManager.verifyLastPurchase " + url);
        pending.Add(delegate
        {
            IOSStoreKitVerificationResponse response = new IOSStoreKitVerificationResponse();
            bool valid = lastTransaction != null && IsPaid(lastTransaction.state) && lastTransaction.receipt != string.Empty;
            response.status = valid ? 0 : 21002;
            response.productIdentifier = lastTransaction != null ? lastTransaction.productIdentifier : string.Empty;
            response.originalJSON = "{\"status\":" + response.status + ",\"product_id\":\"" + response.productIdentifier + "\"}";
            dispatch("verification_response", response);
        });
    }

    private static bool IsPaid(InAppPurchaseState state)
    {
        return state == InAppPurchaseState.Purchased || state == InAppPurchaseState.Restored;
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

public class IOSNativePopUpManager
{
    /// <summary>
    /// Only writes to the log; unlike IOS Native, which opens a native iOS alert with this title
    /// and message, nothing is shown.
    /// </summary>
    public static void showMessage(string title, string message)
    {
        Debug.Log("IOSNativePopUpManager.showMessage " + title + ": " + message);
    }
}

public enum IOSDialogResult { RATED, REMIND, DECLINED }

// The dialog answers on the next frame, after the caller has subscribed to OnComplete.
public class IOSRateUsPopUp : MonoBehaviour
{
    // The answer of the next dialog; a test sets it. Used once, then back to DECLINED.
    public static IOSDialogResult nextResult = IOSDialogResult.DECLINED;

    public event Action<IOSDialogResult> OnComplete;

    private IOSDialogResult result;

    public static IOSRateUsPopUp Create(string title, string message)
    {
        Debug.Log("IOSRateUsPopUp.Create " + title + ": " + message);
        GameObject go = new GameObject("IOSRateUsPopUp");
        DontDestroyOnLoad(go);
        IOSRateUsPopUp popup = go.AddComponent<IOSRateUsPopUp>();
        popup.result = nextResult;
        nextResult = IOSDialogResult.DECLINED;
        return popup;
    }

    void Start()
    {
        Debug.Log("IOSRateUsPopUp answered " + result);
        if (OnComplete != null)
        {
            OnComplete(result);
        }
        Destroy(gameObject);
    }
}

public class IOSNotificationController : ISN_Singleton<IOSNotificationController>
{
    public class Notification
    {
        public int time;
        public string message;
        public bool sound;
        public int badges;
    }

    public readonly List<Notification> scheduled = new List<Notification>();

    /// <summary>
    /// Only adds the notification to the scheduled list. Nothing reaches iOS, where the plugin
    /// schedules a local notification.
    /// </summary>
    public void ScheduleNotification(int time, string message, bool sound, int badges = 0)
    {
        Debug.Log("IOSNotificationController.ScheduleNotification in " + time + " s: " + message);
        Notification n = new Notification();
        n.time = time;
        n.message = message;
        n.sound = sound;
        n.badges = badges;
        scheduled.Add(n);
    }

    /// <summary>
    /// Empties only the list kept here, unlike the plugin, which cancels the notifications
    /// scheduled with iOS.
    /// </summary>
    public void CancelNotifications()
    {
        Debug.Log("IOSNotificationController.CancelNotifications");
        scheduled.Clear();
    }
}
