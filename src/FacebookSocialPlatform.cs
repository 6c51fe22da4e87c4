/*
 * Adapts the FacebookSNS singleton and the static FacebookSNSAgent events to the
 * SocialPlatformBase interface, turning event-based results into one-shot callbacks. Each request
 * stores its callback in a field, subscribes a success and failure handler pair, and then starts
 * the call. Whichever handler fires first unsubscribes the pair, converts FacebookUserInfo values
 * into SocialPlayerInfo, invokes the stored callback once and clears it. A connection flag is set
 * by the login events, and is only read to log a warning before friends are fetched.
 */
using System.Collections.Generic;

public class FacebookSocialPlatform : SocialPlatformBase 
{
    /// <summary>
    /// Held from Login until a user-info event arrives, then cleared after being invoked so that a
    /// later event cannot call it a second time.
    /// </summary>
    System.Action<SocialPlayerInfo> loginCallback;
    System.Action<List<SocialPlayerInfo>> getFriendsCallback;

    /// <summary>
    /// Set by the login success and failure handlers; GetFriendsInfo reads it only to decide
    /// whether to log a warning.
    /// </summary>
    bool FBConnected;

    /// <summary>
    /// Filter string that is passed to QueryFriends when the friends event arrives; it is set in
    /// the constructor.
    /// </summary>
    string querySetting = string.Empty;

    public FacebookSocialPlatform()
        : base()
    {
        querySetting = "install = 1";
        FBConnected = false;
    }

    /// <summary>
    /// Subscribes to both the user-info and the login events before starting login, so the handlers
    /// are in place when results come back; the callback is answered by the user-info events, not
    /// by the login events.
    /// </summary>
    public override void Login(System.Action<SocialPlayerInfo> callback)
    {
        FacebookSNSAgent.OnUserInfoArrived += OnPlayerInfoArrive;
        FacebookSNSAgent.OnFailedToGetUserInfo += OnPlayerInfoFailed;

        FacebookSNSAgent.OnUserLoggedIn += OnUserLoginedIn;
        FacebookSNSAgent.OnUserFailedToLogIn += OnUserFailedToLogin;

        loginCallback = callback;

        FacebookSNS.Instance().Login();
    }

    /// <summary>
    /// Records the connection and drops its own login subscriptions; it does not invoke the login
    /// callback.
    /// </summary>
    public void OnUserLoginedIn()
    {
        FacebookSNSAgent.OnUserLoggedIn -= OnUserLoginedIn;
        FacebookSNSAgent.OnUserFailedToLogIn -= OnUserFailedToLogin;

        FBConnected = true;
    }

    void OnUserFailedToLogin(string err)
    {
        FacebookSNSAgent.OnUserLoggedIn -= OnUserLoginedIn;
        FacebookSNSAgent.OnUserFailedToLogIn -= OnUserFailedToLogin;

        FBConnected = false;

        UnityEngine.Debug.Log("facebook login failed: " + err);
    }

    void OnPlayerInfoArrive(FacebookUserInfo userInfo)
    {
        FacebookSNSAgent.OnUserInfoArrived -= OnPlayerInfoArrive;
        FacebookSNSAgent.OnFailedToGetUserInfo -= OnPlayerInfoFailed;

        // Copies id, name and picture address into the type that callers receive.
        SocialPlayerInfo info = new SocialPlayerInfo();
        info.id = userInfo.id;
        info.nickName = userInfo.name;
        info.profilePictureAddress = userInfo.profilePicture;

        if (loginCallback != null)
        {
            loginCallback(info);
            loginCallback = null;
        }
    }

    void OnPlayerInfoFailed(string err)
    {
        FacebookSNSAgent.OnUserInfoArrived -= OnPlayerInfoArrive;
        FacebookSNSAgent.OnFailedToGetUserInfo -= OnPlayerInfoFailed;

        // Failure is reported to the caller as a null player info.
        SocialPlayerInfo info = null;

        if (loginCallback != null)
        {
            loginCallback(info);
            loginCallback = null;
        }

        UnityEngine.Debug.Log("failed to get facebook player info: " + err);
    }

    public override void GetFriendsInfo(System.Action<List<SocialPlayerInfo>> callback)
    {
        if (!FBConnected)
        {
            UnityEngine.Debug.Log("facebook is not connected!");
        }

        // The request is still sent when not connected; the warning above is the only effect of
        // the flag.
        getFriendsCallback = callback;

        FacebookSNSAgent.OnUserFriendsArrived += OnPlayerFriendInfoArrive;
        FacebookSNSAgent.OnFailedToGetUserFriends += OnPlayerFriendInfoFailed;

        FacebookSNS.Instance().GetUserFriends();
    }

    void OnPlayerFriendInfoArrive(List<FacebookUserInfo> friendsInfo)
    {
        FacebookSNSAgent.OnUserFriendsArrived -= OnPlayerFriendInfoArrive;
        FacebookSNSAgent.OnFailedToGetUserFriends -= OnPlayerFriendInfoFailed;

        // The result is built from QueryFriends with querySetting rather than from the event's
        // friendsInfo argument; for example, three query entries yield three SocialPlayerInfo
        // items in the same order.
        List<FacebookUserInfo> queryResult = FacebookSNS.Instance().QueryFriends(querySetting);

        List<SocialPlayerInfo> friendInfo = new List<SocialPlayerInfo>();

        // A null or empty query result still produces an empty, non-null list, which callers can
        // tell apart from the failure case, where null is passed.
        if (queryResult != null && queryResult.Count > 0)
        {
            for (int index = 0; index < queryResult.Count; ++index)
            {
                FacebookUserInfo info = queryResult[index];

                SocialPlayerInfo newInfo = new SocialPlayerInfo();

                newInfo.id = info.id;
                newInfo.nickName = info.name;
                newInfo.profilePictureAddress = info.profilePicture;

                friendInfo.Add(newInfo);
            }
        }

        if (getFriendsCallback != null)
        {
            getFriendsCallback(friendInfo);
            getFriendsCallback = null;
        }
    }

    void OnPlayerFriendInfoFailed(string err)
    {
        FacebookSNSAgent.OnUserFriendsArrived -= OnPlayerFriendInfoArrive;
        FacebookSNSAgent.OnFailedToGetUserFriends -= OnPlayerFriendInfoFailed;

        // Null rather than an empty list marks a failed request.
        List<SocialPlayerInfo> empty = null;

        if (getFriendsCallback != null)
        {
            getFriendsCallback(empty);
            getFriendsCallback = null;
        }

        UnityEngine.Debug.Log("get friends info failed: " + err);
    }

    public override void InviteFriends(List<string> friendIds, string title, string message, bool frictionless)
    {
    }

    public override void SendAppRequest(List<string> recipientIds, string title, string message, bool frictionless)
    {
    }

    public override void ShowFriendPicker(bool multiSelect, int maxSelected, FacebookFriendFilter filter)
    {
    }

    public override void CheckIfPageLiked(string pageId)
    {
    }

    public override void LikePage(string pageId)
    {
    }
}
