/*
 * Forwards QQ and QQ Zone share requests from Unity to Java methods on the current Android
 * activity, which it looks up through the UnityPlayer class on each call; every other platform
 * method has an empty body and returns at once.
 */
using System;
using UnityEngine;
using PlatformID = System.String;
using Share = System.Boolean;

public class TencentPlatform : PlatformBase, PlatformInterface
{
    AndroidJavaClass jc;
    public TencentPlatform()
    {

        // The class handle is kept for the object's lifetime, while the activity is fetched fresh
        // on every share call.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    }
    public void Login()
    {
        
    }

    public override void Share()
    {
        
    }
    public void ShareToQQZone(string title, string summary, string URL, string imageURL)
    {
        // Disposing the wrapper after each call releases its Java reference.
        using (AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            // The activity is both the call target and its first argument, so its Java class must
            // define this method taking the activity and four strings.
            obj_Activity.Call("ShareToQQZone", obj_Activity, title, summary, URL, imageURL);
        }
    }

    public void ShareToQQ(string title, string summary, string URL, string imageURL, string appName)
    {
        using (AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            obj_Activity.Call("ShareToQQ", obj_Activity, title, summary, URL, imageURL, appName);
        }
    }

    public void GetOpenID()
    {
        
    }

    public void LogOut()
    {
        
    }

    public void RateMe()
    {
        
    }

    public void PurchaseItem(string productId)
    {
        
    }

    public void ScheduledNotification(int time, string message)
    {
        
    }

    public void CancelAllNotifications()
    {
        
    }
}
