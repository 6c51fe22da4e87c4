// Stand-in for IOS Native (Stan's Assets; UnionAssets.FLE event system).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- IOS Native (Stan's Assets; event system in namespace UnionAssets.FLE) ----
namespace UnionAssets.FLE
{
    public delegate void EventHandlerFunction();
    public delegate void DataEventHandlerFunction(CEvent e);
    public class CEvent
    {
        public string name { get; }
        public int id { get; }
        public object data { get; }
        public object target { get; }
        public object dispatcher { get; }
    }
    public class EventDispatcher : MonoBehaviour
    {
        public void addEventListener(string eventName, EventHandlerFunction handler) => throw new System.NotImplementedException();
        public void addEventListener(string eventName, DataEventHandlerFunction handler) => throw new System.NotImplementedException();
        public void removeEventListener(string eventName, EventHandlerFunction handler) => throw new System.NotImplementedException();
        public void removeEventListener(string eventName, DataEventHandlerFunction handler) => throw new System.NotImplementedException();
        public void dispatchEvent(string eventName, object data = null) => throw new System.NotImplementedException();
    }
}
public class IOSInAppPurchaseManager : UnionAssets.FLE.EventDispatcher
{
    public static IOSInAppPurchaseManager instance { get; }
    public event Action<IOSStoreKitResponse> OnTransactionComplete;
    public void loadStore() => throw new System.NotImplementedException();
    public void addProductId(string productId) => throw new System.NotImplementedException();
    public void buyProduct(string productId) => throw new System.NotImplementedException();
    public void verifyLastPurchase(string url) => throw new System.NotImplementedException();
    public void restorePurchases() => throw new System.NotImplementedException();
}
public class IOSStoreKitResponse
{
    public string productIdentifier;
    public InAppPurchaseState state;
    public string receipt;
    public string error;
}
public class IOSStoreKitVerificationResponse
{
    public int status;
    public string receipt;
    public string productIdentifier;
    public string originalJSON;
}
public enum InAppPurchaseState { Purchased, Restored, Deferred, Failed }
public class IOSNativePopUpManager
{
    public static void showMessage(string title, string message) => throw new System.NotImplementedException();
    public static void dismissCurrentAlert() => throw new System.NotImplementedException();
}
public class BaseIOSPopup : UnionAssets.FLE.EventDispatcher { public string title; public string message; }
public class IOSRateUsPopUp : BaseIOSPopup
{
    public event Action<IOSDialogResult> OnComplete;
    public static IOSRateUsPopUp Create() => throw new System.NotImplementedException();
    public static IOSRateUsPopUp Create(string title, string message) => throw new System.NotImplementedException();
    public static IOSRateUsPopUp Create(string title, string message, string rate, string remind, string declined) => throw new System.NotImplementedException();
}
public enum IOSDialogResult { YES, NO, RATED, REMIND, DECLINED }
public class ISN_Singleton<T> : UnionAssets.FLE.EventDispatcher where T : MonoBehaviour
{
    public static T instance { get; }
}
public class IOSNotificationController : ISN_Singleton<IOSNotificationController>
{
    public void ScheduleNotification(int time, string message, bool sound, int badges = 0) => throw new System.NotImplementedException();
    public void CancelNotifications() => throw new System.NotImplementedException();
}

