// Stand-in for NeatPlug plugins: Facebook SNS / Chartboost Ad / Flurry Analytics.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- NeatPlug plugins (neatplug.com): "Facebook SNS", "Chartboost Ad", "Flurry Analytics" (XxxAgent = callback MonoBehaviour) ----
public class FacebookSNS
{
    public static FacebookSNS Instance() => throw new System.NotImplementedException();
    public void Login() => throw new System.NotImplementedException();
    public void Logout() => throw new System.NotImplementedException();
    public void GetUserFriends() => throw new System.NotImplementedException();
    public List<FacebookUserInfo> QueryFriends(string querySetting) => throw new System.NotImplementedException();
    public void PostScore(int score) => throw new System.NotImplementedException();
    public List<List<FacebookUserInfo>> QueryLeaderboardData(bool preferCached, int limit, int friendsPerPage) => throw new System.NotImplementedException();
    public void InviteFriends(List<string> friendIds, string title, string message, bool frictionless) => throw new System.NotImplementedException();
    public void SendAppRequest(List<string> recipientIds, string title, string message, Dictionary<string, string> data, bool frictionless) => throw new System.NotImplementedException();
}
public class FacebookSNSAgent : MonoBehaviour
{
    public static event Action OnUserLoggedIn;
    public static event Action<string> OnUserFailedToLogIn;
    public static event Action<FacebookUserInfo> OnUserInfoArrived;
    public static event Action<string> OnFailedToGetUserInfo;
    public static event Action<List<FacebookUserInfo>> OnUserFriendsArrived;
    public static event Action<string> OnFailedToGetUserFriends;
}
public class FacebookUserInfo
{
    public string id;
    public string userName;
    public string firstName;
    public string middleName;
    public string lastName;
    public string name;
    public string gender;
    public string email;
    public string locale;
    public string birthday;
    public string link;
    public string country;
    public string state;
    public string city;
    public bool installed;
    public string profilePicture;
    public int score;
}
public class FacebookFriendFilter { }
public class ChartboostAd
{
    public static ChartboostAd Instance() => throw new System.NotImplementedException();
    public void Init(string appId, string appSignature, bool testMode) => throw new System.NotImplementedException();
    public void LoadInterstitialAd(bool autoShow = false) => throw new System.NotImplementedException();
    public void ShowInterstitialAd() => throw new System.NotImplementedException();
    public void LoadMoreAppsAd(bool autoShow = false) => throw new System.NotImplementedException();
    public void ShowMoreAppsAd() => throw new System.NotImplementedException();
    public void LoadRewardedVideoAd(bool autoShow = false) => throw new System.NotImplementedException();
    public void ShowRewardedVideoAd() => throw new System.NotImplementedException();
}
public class ChartboostAdAgent : MonoBehaviour
{
    public static event Action<string> OnReceiveAdInterstitial;
    public static event Action<string, string> OnFailedToReceiveAdInterstitial;
    public static event Action<string> OnDismissScreenInterstitial;
    public static event Action<string> OnReceiveAdMoreApps;
    public static event Action<string, string> OnFailedToReceiveAdMoreApps;
}
public class FlurryAnalytics
{
    public static FlurryAnalytics Instance() => throw new System.NotImplementedException();
    public void LogEvent(string eventName) => throw new System.NotImplementedException();
    public void LogError(string errorId, string message, string errorClass) => throw new System.NotImplementedException();
    public void LogPageview() => throw new System.NotImplementedException();
}

