// Stand-in for NeatPlug's Facebook SNS, Chartboost Ad and Flurry Analytics: nobody signs in and no ad loads unless a test sets a user or an ad; answers arrive next frame through the Agent events; Flurry records events.
using System;
using System.Collections.Generic;
using UnityEngine;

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

public class FacebookSNS
{
    private static FacebookSNS _instance;

    // The account that signs in; a test sets it. Null: sign-in fails.
    public FacebookUserInfo user;
    // The signed-in user's friends; a test fills it.
    public List<FacebookUserInfo> friends = new List<FacebookUserInfo>();
    // Every call made, in order.
    public readonly List<string> asked = new List<string>();

    private bool loggedIn;

    public static FacebookSNS Instance()
    {
        if (_instance == null)
        {
            _instance = new FacebookSNS();
        }
        return _instance;
    }

    /// <summary>
    /// No Facebook dialog opens here: whoever user holds is signed in with no login or permission
    /// step, unlike the real Facebook login.
    /// </summary>
    public void Login()
    {
        Ask("Login");
        FacebookSNSAgent.Post(delegate
        {
            loggedIn = user != null;
            if (!loggedIn)
            {
                FacebookSNSAgent.UserFailedToLogIn("not signed in");
                FacebookSNSAgent.FailedToGetUserInfo("not signed in");
                return;
            }
            FacebookSNSAgent.UserLoggedIn();
            FacebookSNSAgent.UserInfoArrived(user);
        });
    }

    public void Logout()
    {
        Ask("Logout");
        loggedIn = false;
    }

    public void GetUserFriends()
    {
        Ask("GetUserFriends");
        FacebookSNSAgent.Post(delegate
        {
            if (loggedIn)
            {
                FacebookSNSAgent.UserFriendsArrived(new List<FacebookUserInfo>(friends));
            }
            else
            {
                FacebookSNSAgent.FailedToGetUserFriends("not signed in");
            }
        });
    }

    // Understands "install = 1" and "install = 0"; any other setting returns every friend.
    public List<FacebookUserInfo> QueryFriends(string querySetting)
    {
        Ask("QueryFriends " + querySetting);
        List<FacebookUserInfo> result = new List<FacebookUserInfo>();
        if (!loggedIn)
        {
            return result;
        }
        string q = querySetting.Replace(" ", "");
        foreach (FacebookUserInfo f in friends)
        {
            if ((q == "install=1" && !f.installed) || (q == "install=0" && f.installed))
            {
                continue;
            }
            result.Add(f);
        }
        return result;
    }

    /// <summary>
    /// The score only goes into the local user record, where QueryLeaderboardData reads it, and is
    /// dropped when signed out; the real plugin posts it to Facebook.
    /// </summary>
    public void PostScore(int score)
    {
        Ask("PostScore " + score);
        if (loggedIn)
        {
            user.score = score;
        }
    }

    // The signed-in user and friends by score, highest first, cut to limit, in pages.
    public List<List<FacebookUserInfo>> QueryLeaderboardData(bool preferCached, int limit, int friendsPerPage)
    {
        Ask("QueryLeaderboardData " + preferCached + " " + limit + " " + friendsPerPage);
        List<List<FacebookUserInfo>> pages = new List<List<FacebookUserInfo>>();
        if (!loggedIn)
        {
            return pages;
        }
        List<FacebookUserInfo> all = new List<FacebookUserInfo>(friends);
        all.Add(user);
        all.Sort(delegate(FacebookUserInfo a, FacebookUserInfo b) { return b.score.CompareTo(a.score); });
        if (all.Count > limit)
        {
            all.RemoveRange(limit, all.Count - limit);
        }
        for (int i = 0; i < all.Count; i += friendsPerPage)
        {
            pages.Add(all.GetRange(i, Math.Min(friendsPerPage, all.Count - i)));
        }
        return pages;
    }

    /// <summary>
    /// Nothing reaches Facebook in this stub, signed in or not, and frictionless is ignored; the
    /// real call sends the invitations through Facebook.
    /// </summary>
    public void InviteFriends(List<string> friendIds, string title, string message, bool frictionless)
    {
        Ask("InviteFriends " + string.Join(",", friendIds) + " " + title + ": " + message + (loggedIn ? "" : " (not signed in: not sent)"));
    }

    /// <summary>
    /// As with InviteFriends, nothing is sent, and data and frictionless are not even recorded; the
    /// real call sends Facebook app requests.
    /// </summary>
    public void SendAppRequest(List<string> recipientIds, string title, string message, Dictionary<string, string> data, bool frictionless)
    {
        Ask("SendAppRequest " + string.Join(",", recipientIds) + " " + title + ": " + message + (loggedIn ? "" : " (not signed in: not sent)"));
    }

    private void Ask(string what)
    {
        asked.Add(what);
        Debug.Log("FacebookSNS." + what);
    }
}

// Hidden object that raises Facebook SNS's answers on the main loop, one frame after the call.
public class FacebookSNSAgent : MonoBehaviour
{
    public static event Action OnUserLoggedIn;
    public static event Action<string> OnUserFailedToLogIn;
    public static event Action<FacebookUserInfo> OnUserInfoArrived;
    public static event Action<string> OnFailedToGetUserInfo;
    public static event Action<List<FacebookUserInfo>> OnUserFriendsArrived;
    public static event Action<string> OnFailedToGetUserFriends;

    private static FacebookSNSAgent agent;
    private readonly List<Action> pending = new List<Action>();

    internal static void Post(Action a)
    {
        if (agent == null)
        {
            GameObject go = new GameObject("FacebookSNSAgent");
            DontDestroyOnLoad(go);
            agent = go.AddComponent<FacebookSNSAgent>();
        }
        agent.pending.Add(a);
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

    internal static void UserLoggedIn() { if (OnUserLoggedIn != null) OnUserLoggedIn(); }
    internal static void UserFailedToLogIn(string err) { if (OnUserFailedToLogIn != null) OnUserFailedToLogIn(err); }
    internal static void UserInfoArrived(FacebookUserInfo info) { if (OnUserInfoArrived != null) OnUserInfoArrived(info); }
    internal static void FailedToGetUserInfo(string err) { if (OnFailedToGetUserInfo != null) OnFailedToGetUserInfo(err); }
    internal static void UserFriendsArrived(List<FacebookUserInfo> list) { if (OnUserFriendsArrived != null) OnUserFriendsArrived(list); }
    internal static void FailedToGetUserFriends(string err) { if (OnFailedToGetUserFriends != null) OnFailedToGetUserFriends(err); }
}

public class ChartboostAd
{
    private const string Location = "Default";
    private static ChartboostAd _instance;

    // Whether the network has an ad to give; a test sets it.
    public bool adAvailable;

    private bool interstitialCached;
    private bool moreAppsCached;

    public static ChartboostAd Instance()
    {
        if (_instance == null)
        {
            _instance = new ChartboostAd();
        }
        return _instance;
    }

    /// <summary>
    /// Only logs here: the app ID, signature and test mode set nothing up, whereas the real Init
    /// starts the Chartboost SDK with them.
    /// </summary>
    public void Init(string appId, string appSignature, bool testMode)
    {
        Debug.Log("ChartboostAd.Init " + appId + " testMode=" + testMode);
    }

    // Loads an interstitial and shows it as soon as it arrives; with cacheOnly it is kept for ShowInterstitialAd.
    public void LoadInterstitialAd(bool cacheOnly = false)
    {
        Debug.Log("ChartboostAd.LoadInterstitialAd cacheOnly=" + cacheOnly);
        ChartboostAdAgent.Post(delegate
        {
            if (!adAvailable)
            {
                ChartboostAdAgent.FailedToReceiveAdInterstitial(Location, "No ad loaded");
                return;
            }
            interstitialCached = true;
            ChartboostAdAgent.ReceiveAdInterstitial(Location);
            if (!cacheOnly)
            {
                ShowInterstitialAd();
            }
        });
    }

    // Shows the cached ad; with none cached it loads one and shows it.
    public void ShowInterstitialAd()
    {
        Debug.Log("ChartboostAd.ShowInterstitialAd");
        if (!interstitialCached)
        {
            LoadInterstitialAd();
            return;
        }
        interstitialCached = false;
        Debug.Log("ChartboostAd: interstitial shown");
        ChartboostAdAgent.Post(delegate { ChartboostAdAgent.DismissScreenInterstitial(Location); });
    }

    public void LoadMoreAppsAd(bool cacheOnly = false)
    {
        Debug.Log("ChartboostAd.LoadMoreAppsAd cacheOnly=" + cacheOnly);
        ChartboostAdAgent.Post(delegate
        {
            if (!adAvailable)
            {
                ChartboostAdAgent.FailedToReceiveAdMoreApps(Location, "No ad loaded");
                return;
            }
            moreAppsCached = true;
            ChartboostAdAgent.ReceiveAdMoreApps(Location);
            if (!cacheOnly)
            {
                ShowMoreAppsAd();
            }
        });
    }

    public void ShowMoreAppsAd()
    {
        Debug.Log("ChartboostAd.ShowMoreAppsAd");
        if (!moreAppsCached)
        {
            LoadMoreAppsAd();
            return;
        }
        moreAppsCached = false;
        Debug.Log("ChartboostAd: more apps shown");
    }

    /// <summary>
    /// No video is fetched and no answer follows in this stub; the real Chartboost SDK loads and
    /// plays rewarded video ads.
    /// </summary>
    public void LoadRewardedVideoAd(bool cacheOnly = false)
    {
        Debug.Log("ChartboostAd.LoadRewardedVideoAd cacheOnly=" + cacheOnly + ": no video loaded");
    }

    public void ShowRewardedVideoAd()
    {
        Debug.Log("ChartboostAd.ShowRewardedVideoAd: no video loaded, nothing shown");
    }
}

// Hidden object that raises Chartboost's answers on the main loop, one frame after the call.
public class ChartboostAdAgent : MonoBehaviour
{
    public static event Action<string> OnReceiveAdInterstitial;
    public static event Action<string, string> OnFailedToReceiveAdInterstitial;
    public static event Action<string> OnDismissScreenInterstitial;
    public static event Action<string> OnReceiveAdMoreApps;
    public static event Action<string, string> OnFailedToReceiveAdMoreApps;

    private static ChartboostAdAgent agent;
    private readonly List<Action> pending = new List<Action>();

    internal static void Post(Action a)
    {
        if (agent == null)
        {
            GameObject go = new GameObject("ChartboostAdAgent");
            DontDestroyOnLoad(go);
            agent = go.AddComponent<ChartboostAdAgent>();
        }
        agent.pending.Add(a);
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

    internal static void ReceiveAdInterstitial(string location) { if (OnReceiveAdInterstitial != null) OnReceiveAdInterstitial(location); }
    internal static void FailedToReceiveAdInterstitial(string location, string err) { if (OnFailedToReceiveAdInterstitial != null) OnFailedToReceiveAdInterstitial(location, err); }
    internal static void DismissScreenInterstitial(string location) { if (OnDismissScreenInterstitial != null) OnDismissScreenInterstitial(location); }
    internal static void ReceiveAdMoreApps(string location) { if (OnReceiveAdMoreApps != null) OnReceiveAdMoreApps(location); }
    internal static void FailedToReceiveAdMoreApps(string location, string err) { if (OnFailedToReceiveAdMoreApps != null) OnFailedToReceiveAdMoreApps(location, err); }
}

public class FlurryAnalytics
{
    private static FlurryAnalytics _instance;

    // Every event, error and page view logged, in order.
    public readonly List<string> loggedEvents = new List<string>();

    public static FlurryAnalytics Instance()
    {
        if (_instance == null)
        {
            _instance = new FlurryAnalytics();
        }
        return _instance;
    }

    public void LogEvent(string eventName) { Record("event " + eventName); }

    public void LogError(string errorId, string message, string errorClass) { Record("error " + errorId + ": " + message + " (" + errorClass + ")"); }

    public void LogPageview() { Record("pageview"); }

    /// <summary>
    /// Nothing is sent to Flurry here; the real plugin reports these events to the Flurry service.
    /// </summary>
    private void Record(string what)
    {
        loggedEvents.Add(what);
        Debug.Log("FlurryAnalytics " + what);
    }
}
