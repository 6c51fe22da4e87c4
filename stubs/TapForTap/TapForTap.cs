// Stand-in for the Tap for Tap ad SDK: no ad network here, so listeners hear "failed" unless a test sets adAvailable; answers arrive next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface ITapForTapInterstitial
{
    void OnReceive();
    void OnShow();
    void OnTap();
    void OnDismiss();
    void OnFail(string reason);
}

public interface ITapForTapAppWall
{
    void OnReceive();
    void OnShow();
    void OnTap();
    void OnDismiss();
    void OnFail(string reason);
}

public class TapForTap
{
    // Whether the network has an ad to give; a test sets it.
    public static bool adAvailable;

    private static ITapForTapInterstitial interstitialListener;
    private static ITapForTapAppWall appWallListener;
    private static bool interstitialReady;
    private static bool appWallReady;

    /// <summary>
    /// Only logs; the real SDK starts its ad service with this API key.
    /// </summary>
    public static void initialize(string apiKey)
    {
        Debug.Log("TapForTap.initialize " + apiKey);
    }

    public static void setInterstitiallListener(ITapForTapInterstitial listener)
    {
        Debug.Log("TapForTap.setInterstitiallListener");
        interstitialListener = listener;
    }

    public static void setAppWallListener(ITapForTapAppWall listener)
    {
        Debug.Log("TapForTap.setAppWallListener");
        appWallListener = listener;
    }

    public static void PrepareInterstitial()
    {
        Debug.Log("TapForTap.PrepareInterstitial");
        TapForTapCallbacks.Post(delegate
        {
            if (interstitialListener == null) return;
            if (adAvailable)
            {
                interstitialReady = true;
                interstitialListener.OnReceive();
            }
            else
            {
                interstitialListener.OnFail("No ad available");
            }
        });
    }

    // Shows a prepared ad; with none prepared it fetches one first, as the SDK does.
    public static void ShowInterstitial()
    {
        Debug.Log("TapForTap.ShowInterstitial");
        TapForTapCallbacks.Post(delegate
        {
            if (interstitialListener == null) return;
            if (!interstitialReady && adAvailable)
            {
                interstitialReady = true;
                interstitialListener.OnReceive();
            }
            if (!interstitialReady)
            {
                interstitialListener.OnFail("No ad available");
                return;
            }
            // OnShow and OnDismiss arrive together in one frame here and OnTap is never called; a
            // real ad stays on screen until the user taps or closes it.
            interstitialReady = false;
            interstitialListener.OnShow();
            interstitialListener.OnDismiss();
        });
    }

    public static void PrepareAppWall()
    {
        Debug.Log("TapForTap.PrepareAppWall");
        TapForTapCallbacks.Post(delegate
        {
            if (appWallListener == null) return;
            if (adAvailable)
            {
                appWallReady = true;
                appWallListener.OnReceive();
            }
            else
            {
                appWallListener.OnFail("No ad available");
            }
        });
    }

    public static void ShowAppWall()
    {
        Debug.Log("TapForTap.ShowAppWall");
        TapForTapCallbacks.Post(delegate
        {
            if (appWallListener == null) return;
            if (!appWallReady && adAvailable)
            {
                appWallReady = true;
                appWallListener.OnReceive();
            }
            if (!appWallReady)
            {
                appWallListener.OnFail("No ad available");
                return;
            }
            appWallReady = false;
            appWallListener.OnShow();
            appWallListener.OnDismiss();
        });
    }
}

// Hidden object that delivers Tap for Tap's answers on the main loop, one frame after the call.
internal class TapForTapCallbacks : MonoBehaviour
{
    private static TapForTapCallbacks runner;
    private readonly List<Action> pending = new List<Action>();

    public static void Post(Action a)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("TapForTapCallbacks");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<TapForTapCallbacks>();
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
