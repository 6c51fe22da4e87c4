// Stand-in for Tap for Tap ad SDK.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- Tap for Tap (tapfortap.com Unity plugin) ----
public class TapForTap
{
    public static void initialize(string apiKey) => throw new System.NotImplementedException();
    public static void setInterstitiallListener(ITapForTapInterstitial listener) => throw new System.NotImplementedException();
    public static void setAppWallListener(ITapForTapAppWall listener) => throw new System.NotImplementedException();
    public static void PrepareInterstitial() => throw new System.NotImplementedException();
    public static void ShowInterstitial() => throw new System.NotImplementedException();
    public static void PrepareAppWall() => throw new System.NotImplementedException();
    public static void ShowAppWall() => throw new System.NotImplementedException();
}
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

