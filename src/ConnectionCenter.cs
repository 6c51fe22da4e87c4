/*
 * Sends signed GET requests to a game server and probes whether the network is reachable, all
 * through the BestHTTP client. A single lazily created instance holds the server base path, a
 * signing key and a table that maps each endpoint path to named value providers. ServerAPIRequest
 * builds the table on first use, gathers common and endpoint-specific parameters, and signs them
 * in GetURLByParams. It fires the shared OnRequestDataArrived callback with the response text.
 * InitConnection is independent: it sends one HEAD request and reports the result through isOnline
 * and OnConnectionInited.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BestHTTP;

public class ConnectionCenter:ManagerBase
{

	/// <summary>
	/// Each path is appended to baseUrl and is also the lookup key into commandsDic.
	/// ServerAPIRequest only accepts paths registered in InitCommands; any other string makes the
	/// dictionary indexer throw KeyNotFoundException.
	/// </summary>
	public const string GAME_CONFIG_REQUEST_URL="/index.php/api/config";
	public const string GAME_CONFIG_POST_URL="/index.php/api/config_save0942345";
	public const string LOGIN_URL="/index.php/api/login";
	public const string LEVEL_URL="/index.php/api/level";
	public const string PURCHASE_URL="/index.php/apiy";
	public const string PAY_URL="/index.php/api/pay";
	public const string DAILY_REWARD_URL="/index.php/api/dayreward";
	public const string LEVEL_LEADERBOARD_URL="/index.php/api/forder";
	public const string OVERALL_LEADERBOARD_URL="/index.php/api/order";
	public const string AREA_LOCK_URL="/index.php/api/area_lock";
	public const string ENERGY_URL="/index.php/api/energy";
	public const string PACKBOOSTERS_URL="/index.php/api/tools";
	
	/// <summary>
	/// Created on the first GetInstance call and reused afterwards.
	/// </summary>
	private static	ConnectionCenter	_instance = null;
	/// <summary>
	/// Written only by the InitConnection callback, which first resets it to false and sets it back
	/// to true only when the probe finishes.
	/// </summary>
	public bool isOnline=false;
	/// <summary>
	/// Appended to the concatenated parameter values before hashing, so it affects the sig value
	/// but never appears in the URL itself.
	/// </summary>
	private string md5Key;
	private string baseUrl;
	/// <summary>
	/// Maps an endpoint path to parameter name and value-provider pairs. The providers are method
	/// delegates invoked at send time, so each request carries the values current at that moment.
	/// </summary>
	private Dictionary<string,Dictionary<string,Func<string>>> commandsDic;
	
	/// <summary>
	/// Raised once per InitConnection probe with the final isOnline value, including after errors
	/// and timeouts.
	/// </summary>
	public Action<bool> OnConnectionInited=null;
	public Action<string> OnGameConfigArrived=null;
	public Action<string> OnPlayerDataArrived=null;
	/// <summary>
	/// Shared by every ServerAPIRequest call, so subscribers cannot tell which endpoint produced a
	/// given response; a failed request delivers an empty string.
	/// </summary>
	public Action<string> OnRequestDataArrived=null;
	
	public ConnectionCenter ()
	{
		// These are static BestHTTP settings, so they apply to every request in the process, not
		// just those sent from here.
		HTTPManager.MaxConnectionPerServer=10;
		HTTPManager.MaxConnectionIdleTime=TimeSpan.FromSeconds(5);
		HTTPManager.ConnectTimeout=TimeSpan.FromSeconds(10);
		HTTPManager.RequestTimeout=TimeSpan.FromSeconds(3);
		
		HTTPManager.IsCachingDisabled=false;
		HTTPManager.IsCookiesEnabled=false;
		
		md5Key="YOUR_SIGNATURE_KEY";
		// The environment variable replaces only the host part; "/game2/htdocs" is always
		// appended, so the variable must not already include that suffix.
		baseUrl=(Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://203.0.113.10:8080")+"/game2/htdocs";
	}
	public static ConnectionCenter GetInstance(){
		if(_instance==null){
			_instance=new ConnectionCenter();
		}
		return _instance;
	}
	/// <summary>
	/// Builds the table only when it is missing or empty, so the call from every ServerAPIRequest
	/// is a no-op after the first. The insertion order within each inner dictionary does not
	/// matter, because GetURLByParams sorts the keys.
	/// </summary>
	public void InitCommands(){
		if(commandsDic==null || commandsDic.Count<1){
			commandsDic=new Dictionary<string, Dictionary<string, Func<string>>>();
			// An empty inner dictionary still has to be registered, otherwise the lookup in
			// ServerAPIRequest throws; such endpoints send only player_id, pid and t.
			Dictionary<string, Func<string>> gameConfigDic=new Dictionary<string, Func<string>>();
			commandsDic.Add(GAME_CONFIG_REQUEST_URL,gameConfigDic);
			Dictionary<string,Func<string>> commandsConfigSaveDic=new Dictionary<string, Func<string>>();
			commandsConfigSaveDic.Add("config",GetCurrentLocalConfigInfo);
			commandsDic.Add(GAME_CONFIG_POST_URL,commandsConfigSaveDic);
			Dictionary<string, Func<string>> commandsLoginDic=new Dictionary<string, Func<string>>();
			commandsLoginDic.Add("nickname",GetNickName);
			commandsLoginDic.Add("area",GetLatestArea);
			commandsDic.Add(LOGIN_URL,commandsLoginDic);
			Dictionary<string,Func<string>> commandsLevelDic=new Dictionary<string, Func<string>>();
			commandsLevelDic.Add("level",GetLatestLevel);
			commandsLevelDic.Add("score",GetLatestScore);
			commandsLevelDic.Add("score_sum",GetLatestScoreSum);
			commandsLevelDic.Add("tools",GetLatestBoosterConsumed);
			commandsDic.Add(LEVEL_URL,commandsLevelDic);
			Dictionary<string,Func<string>> commandsPurchaseDic=new Dictionary<string, Func<string>>();
			commandsPurchaseDic.Add("tool_id",GetLastPurchasedBoosterID);
			commandsPurchaseDic.Add("tool_num",GetLastPurchasedBoosterNumber);
			commandsDic.Add(PURCHASE_URL,commandsPurchaseDic);
			Dictionary<string,Func<string>> commandsPurchaseChargingDic=new Dictionary<string, Func<string>>();
			commandsPurchaseChargingDic.Add("shop_id",GetLastChargingID);
			commandsDic.Add(PAY_URL,commandsPurchaseChargingDic);
			Dictionary<string,Func<string>> commandsPackBoostersDic=new Dictionary<string, Func<string>>();
			commandsPackBoostersDic.Add("tools",GetPackBoosters);
			commandsDic.Add(PACKBOOSTERS_URL,commandsPackBoostersDic);
			
			Dictionary<string,Func<string>> commandsLevelLeaderboardDic=new Dictionary<string, Func<string>>();
			commandsLevelLeaderboardDic.Add("level",GetTargetLevel);
			commandsLevelLeaderboardDic.Add("f_openids",GetFriendsOpenIDs);
			commandsDic.Add(LEVEL_LEADERBOARD_URL,commandsLevelLeaderboardDic);
			
			Dictionary<string,Func<string>> commandsOverallLeaderboardDic=new Dictionary<string, Func<string>>();
			commandsOverallLeaderboardDic.Add("limit",GetFriendsLimit);
			commandsDic.Add(OVERALL_LEADERBOARD_URL,commandsOverallLeaderboardDic);
			
			Dictionary<string,Func<string>> commandsDailyRewardDic=new Dictionary<string, Func<string>>();
			commandsDic.Add(DAILY_REWARD_URL,commandsDailyRewardDic);
			
			Dictionary<string,Func<string>> commandsAreaLockDic=new Dictionary<string, Func<string>>();
			commandsAreaLockDic.Add("area_lock",GetAreaLockInfo);
			commandsDic.Add(AREA_LOCK_URL,commandsAreaLockDic);
			Dictionary<string,Func<string>> commandsEnergyDic=new Dictionary<string, Func<string>>();
			commandsEnergyDic.Add("energy",GetEnergy);
			commandsEnergyDic.Add("energy_time",GetEnergyTime);
			commandsDic.Add(ENERGY_URL,commandsEnergyDic);
		}
	}
	/// <summary>
	/// Refreshes currentGameConfigManager from GetGameConfigManager and sends the integer value of
	/// its currentConfigName.
	/// </summary>
	private string GetPid(){
		currentGameConfigManager=GetGameConfigManager();
		return ((int)currentGameConfigManager.currentConfigName).ToString();
	}
	private string GetCurrentLocalConfigInfo(){
		currentGameConfigManager=GetGameConfigManager();
		return ConfigDataCenter.GetInstance().GetCurrentLocalConfigInfo();
	}
	private string GetPlayerID(){
		return "testplayer";
	}
	private string GetNickName(){
		return string.Empty;
	}
	private string GetLatestArea(){
		return string.Empty;
	}
	private string GetLatestLevel(){
		return "get latest level need to be setup!";
	}
	private string GetLatestScore(){
		return "get latest score need to be setup!";
	}
	private string GetLatestScoreSum(){
		return "get latest score sum need to be setup";
	}
	private string GetLatestBoosterConsumed(){
		return "get latest booster consumed need to be setup";
	}
	private string GetLastPurchasedBoosterID(){
		return "get booster id need to be setup!";
	}
	private string GetLastPurchasedBoosterNumber(){
		return "get booster number need to be setup!";
	}
	private string GetLastChargingID(){
		return "get last charging id need to be setup!";
	}
	private string GetPackBoosters(){
		return "get current pack's boosters need to be setup!";
	}
	private string GetTargetLevel(){
		return "get target level need to be setup!";
	}
	private string GetFriendsOpenIDs(){
		return "get friend openid need to be setup!";
	}
	private string GetFriendsLimit(){
		return "1";
	}
	private string GetAreaLockInfo(){
		return "1";
	}
	private string GetEnergy(){
		return "1";
	}
	private string GetEnergyTime(){
		return "1";
	}
	/// <summary>
	/// The HEAD probe targets the environment variable host without the base path. Redirects are
	/// not followed, and any Finished state counts as online whatever the HTTP status code.
	/// </summary>
	public void InitConnection ()
	{
		Debug.Log ("init");
		BestHTTP.HTTPRequest request=new BestHTTP.HTTPRequest (new System.Uri (Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://www.baidu.com"), BestHTTP.HTTPMethods.Head, false, (BestHTTP.HTTPRequest req, BestHTTP.HTTPResponse response) => {
			// Resetting first means a failed probe after an earlier success reports offline, and
			// states not listed below also leave it false.
			isOnline=false;
			switch (req.State)
			{
			    case BestHTTP.HTTPRequestStates.Finished:
				isOnline=true;
				break;
				
			    case BestHTTP.HTTPRequestStates.Error:
				    Debug.LogError("Request Finished With Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
				    break;
					
			    case BestHTTP.HTTPRequestStates.Aborted:
				    Debug.LogWarning("Request Aborted!");
				    break;
					
			    case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
				    Debug.LogError("Connection Time Out!");
				    break;
					
			    case BestHTTP.HTTPRequestStates.TimedOut:
				    Debug.LogError("Request Time Out!");
				    break;
			}
			if(OnConnectionInited!=null){
				OnConnectionInited(isOnline);
			}
		}
		);
		request.MaxRedirects=0;
		request.Send();
	}
	
	/// <summary>
	/// Every request carries player_id, pid and t, where t is the timestamp truncated to an int.
	/// Provider keys are added after these, so a provider key equal to one of them would make Add
	/// throw ArgumentException; none of the registered keys collide.
	/// </summary>
	public void ServerAPIRequest(string requestUrl){
		InitCommands();
		Dictionary<string,string> paramaters=new Dictionary<string, string>();
		int t=(int)Math.Truncate(DateUtil.GetTimeStamp());
		paramaters.Add("player_id",GetPlayerID());
		paramaters.Add("pid",GetPid());
		paramaters.Add("t",t.ToString());
		Dictionary<string,Func<string>> commands=commandsDic[requestUrl];
		if(commands.Count>0){
			foreach(KeyValuePair<string,Func<string>> kvp in commands){
				paramaters.Add(kvp.Key,kvp.Value());
			}
		}
		string targetUrl=GetURLByParams(requestUrl,paramaters);
		Debug.Log(targetUrl);
		BestHTTP.HTTPRequest request=new BestHTTP.HTTPRequest (new System.Uri (targetUrl), BestHTTP.HTTPMethods.Get, false, (BestHTTP.HTTPRequest req, BestHTTP.HTTPResponse response) => {
			string dataText=string.Empty;
			switch (req.State)
			{
				// The request finished without any problem.
			    case BestHTTP.HTTPRequestStates.Finished:
				// This runs for any completed exchange, so error pages with non-success status
				// codes are still passed on as data.
				dataText=response.DataAsText;
				break;
				
			    // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
			    case BestHTTP.HTTPRequestStates.Error:
				    Debug.LogError("Request Finished With Error! " + (req.Exception != null ? (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
				    break;
					
			    // The request aborted, initiated by the user.
			    case BestHTTP.HTTPRequestStates.Aborted:
				    Debug.LogWarning("Request Aborted!");
				    break;
					
			    // Connecting to the server is timed out.
			    case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
				    Debug.LogError("Connection Time Out!");
				    break;
					
			    // The request didn't finished in the given time.
			    case BestHTTP.HTTPRequestStates.TimedOut:
				    Debug.LogError("Request Time Out!");
				    break;
			}
			if(OnRequestDataArrived!=null){
				OnRequestDataArrived(dataText);
			}
		}
		);
		request.Send();
	}
	/// <summary>
	/// Keys are sorted with the default string comparer. The raw, unescaped values are then
	/// concatenated in that order with no names or separators, md5Key is appended, and the result
	/// is hashed into sig. For example, player_id=a, pid=2 and t=100 sort as pid, player_id, t.
	/// That gives the signed text "2a100" plus the key and the query
	/// "?pid=2&amp;player_id=a&amp;t=100&amp;sig=…".
	/// </summary>
	private string GetURLByParams(string requestUrl,Dictionary<string,string> paramater){
		List<string> keys=new List<string>();
		foreach(KeyValuePair<string,string> kvp in paramater){
			keys.Add(kvp.Key);
		}
		keys.Sort();
		string url=string.Empty;
		string targetUrl=baseUrl+requestUrl+"?";
		foreach(string key in keys){
			url+=paramater[key];
			// Escaping applies only to the URL; the signature uses the unescaped value, so the
			// server must unescape before verifying.
			targetUrl+=key+"="+Uri.EscapeDataString(paramater[key])+"&";
		}
		url+=md5Key;
		string md5Url=Md5Tool.CalculateMD5Hash(url);
		// sig comes last and is excluded from its own signed text; the preceding loop already left
		// the trailing ampersand it needs.
		targetUrl+="sig="+md5Url;
		return targetUrl;
	}
}
