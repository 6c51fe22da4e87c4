/*
 * Scene component that gates social and analytics calls behind inspector flags and makes itself
 * reachable through a static Instance set in Awake. Each FacebookSNS wrapper returns at once when
 * useFacebook is false, and each FlurryAnalytics wrapper does the same when useFlurry is false.
 * After each call, debugEnable adds a log line at error level. The friend helpers read the public
 * friendsInfoList as it stands, and setting myPic notifies the UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class PluginsManager : MonoBehaviour {
	
	// Fields Area.
	// Public Area.
	public bool useFacebook;
	
	public bool useFlurry;
	
	public bool debugEnable;
	
	// Property Private Area.
	private Texture2D _myPic;
	
	// Property Public Area.
	public Texture2D myPic 
	{ 
		get
		{ 
			return _myPic;
		}
		set
		{
			_myPic = value;
			// Sent on every assignment, even when the same texture is assigned again.
			NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateMyPicture, null);
		}
	}
	
	public FacebookUserInfo  userInfo;
	public List<FacebookUserInfo> friendsInfoList;

	private static PluginsManager _pluginsManager = null;
	/// <summary>
	/// Null until some instance has run Awake; if several instances exist, the last one to wake is
	/// the one returned.
	/// </summary>
	internal static PluginsManager Instance
	{
		get{
			return _pluginsManager;
		}
	}
	
	// Methods Unity Area.
	void Awake()
	{
		_pluginsManager = this;
	}
	
	// Methods Public Area.
	public void LoginFB()
	{
		if (!useFacebook)
		{
			return;
		}
		
		FacebookSNS.Instance().Login();
		
		if (debugEnable)
		{
			Debug.LogError("——————————————————————— LoginFB");
		}
	}
	
	public void LoginOutFB()
	{
		if (!useFacebook)
		{
			return;
		}
		
		FacebookSNS.Instance().Logout();
		
		if (debugEnable)
		{
			Debug.LogError("——————————————————————— LoginOutFB");
		}
	}
	
	public void PostScoreFB(int score)
	{
		if (!useFacebook)
		{
			return;
		}
		
		FacebookSNS.Instance().PostScore(score);
		
		if (debugEnable)
		{
			Debug.LogError("——————————————————————— PostScoreFB: " + score);
		}
	}
	
	public void GetUserInfoFB()
	{
		if (!useFacebook)
		{
			return;
		}
		
		// Asks for fresh rather than cached data, up to 100 entries, split into pages of 20
		// friends.
		bool preferCached = false;
		int limit = 100;
		int friendsPerPage = 20;
		
		List<List<FacebookUserInfo>> pages = FacebookSNS.Instance().QueryLeaderboardData(preferCached, limit, friendsPerPage);
		// Null or empty page lists and pages are skipped. The entries are only written to the log
		// when debugEnable is on, and nothing from the query is kept in userInfo or
		// friendsInfoList.
		if (pages!=null && pages.Count>0) 
		{
			for (int i = 0; i < pages.Count; i++) 
			{
				List<FacebookUserInfo> friends=pages[i];
				if (friends!=null && friends.Count>0) 
				{
					for (int j = 0; j < friends.Count; j++) 
					{
						FacebookUserInfo userInfo=friends[j];
						if (debugEnable)
						{
							Debug.LogError("     Result of QueryLeaderboardData(" + preferCached + ", " + limit + ", " + friendsPerPage + "): "
							               + "pages[" + i + "].friends[" + j + "]: id -> " + userInfo.id
							               + ", userName -> " + userInfo.userName
							               + ", firstName -> " + userInfo.firstName
							               + ", middleName -> " + userInfo.middleName
							               + ", lastName -> " + userInfo.lastName
							               + ", name -> " + userInfo.name
							               + ", gender -> " + userInfo.gender
							               + ", email -> " + userInfo.email
							               + ", locale -> " + userInfo.locale
							               + ", birthday -> " + userInfo.birthday
							               + ", link -> " + userInfo.link
							               + ", country -> " + userInfo.country
							               + ", state -> " + userInfo.state
							               + ", city -> " + userInfo.city
							               + ", installed -> " + userInfo.installed
							               + ", profilePicture -> " + userInfo.profilePicture
							               + ", score -> " + userInfo.score
							               + "   ");
						}
					}
				}
			}
		}
		
		if (debugEnable)
		{
			Debug.LogError("——————————————————————— Leaderboard");
		}
	}
	
	public void InviteFriendsFB(List<string> friendIds, string title, string message, bool frictionless)
	{
		if (!useFacebook)
		{
			return;
		}
		
		FacebookSNS.Instance().InviteFriends(friendIds, title, message, frictionless);
		
		if (debugEnable)
		{
			Debug.LogError("——————————————————————— InviteFriendsFB");
		}
	}
	
	public void SendAppRequestFB(List<string> recipientIds, string title, string message, Dictionary<string, string> data, bool frictionless)
	{
		if (!useFacebook)
		{
			return;
		}
		
		FacebookSNS.Instance().SendAppRequest(recipientIds, title, message, data, frictionless);
		
		if (debugEnable)
		{
			Debug.LogError("——————————————————————— SendAppRequestFB");
		}
	}
	public FacebookUserInfo  GetFBUserInfoByOpenid(string _openid)
	{
		// Falls back to a new, empty FacebookUserInfo when the feature is off, the list is null or
		// empty, or no id matches.
		FacebookUserInfo rs = new FacebookUserInfo();
		if (!useFacebook || friendsInfoList ==null||friendsInfoList.Count <= 0)
		{
			return rs;
		}
		// The loop does not stop at a match, so when ids repeat, the last matching entry is the
		// one returned.
		foreach(FacebookUserInfo _userInfo in friendsInfoList)
		{
			if(_openid == _userInfo.id )
			{
				rs = _userInfo;
			}
		}

		return rs;
	}


	public string GetAllFriendsOpenid()
	{
		string rs = string.Empty;
		if (!useFacebook || friendsInfoList == null || friendsInfoList.Count <= 0)
		{
			return rs;
		}
		
		foreach(FacebookUserInfo _userInfo in friendsInfoList)
		{
			// Appends each id followed by a comma; for example, ids a and b build a,b, before the
			// trailing comma is cut below.
			rs = rs+_userInfo.id+",";
		}
		if( rs.Length > 0 )
		{
			// Even an entry with an empty id adds a comma, so whenever the list had an entry the
			// length is positive and exactly one trailing comma is removed.
			rs = rs.Substring (0, rs.Length-1);
		}
		return rs;
	}
	
	
	public void LogEventFlurry(string eventName)
	{
		if (!useFlurry)
		{
			return;
		}
		
		FlurryAnalytics.Instance().LogEvent(eventName);
		
		if (debugEnable)
		{
			Debug.LogError("——————————————————————— LogEventFlurry: " + eventName);
		}
	}
	
	public void LogErrorFlurry(string id, string errorMessage, string errorClass)
	{
		if (!useFlurry)
		{
			return;
		}
		
		// The id, error message and error class are passed through in that order.
		FlurryAnalytics.Instance().LogError(id, errorMessage, errorClass);
		
		if (debugEnable)
		{
			Debug.LogError("——————————————————————— LogErrorFlurry: " + id + " " + errorMessage + " " + errorClass);
		}
	}
	
	public void LogPageviewFlurry()
	{
		if (!useFlurry)
		{
			return;
		}
		
		FlurryAnalytics.Instance().LogPageview();
		
		if (debugEnable)
		{
			Debug.LogError("——————————————————————— LogPageviewFlurry");
		}
	}
}
