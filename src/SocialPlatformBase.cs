/*
 * Defines the operations that a social network backend must provide: login and friend retrieval
 * through callbacks, plus invites, app requests, friend picking and page-like actions that return
 * no result.
 */
using System.Collections.Generic;

public abstract class SocialPlatformBase
{
    public abstract void Login(System.Action<SocialPlayerInfo> callback);

    public abstract void GetFriendsInfo(System.Action<List<SocialPlayerInfo>> callback);

    public abstract void InviteFriends(List<string> friendIds, string title, string message, bool frictionless);

    public abstract void SendAppRequest(List<string> recipientIds, string title, string message, bool frictionless);

    public abstract void ShowFriendPicker(bool multiSelect, int maxSelected, FacebookFriendFilter filter);

    public abstract void CheckIfPageLiked(string pageId);

    public abstract void LikePage(string pageId);
}
