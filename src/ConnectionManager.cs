/*
 * Holds the game's account, platform and server-sync state in one scene-wide instance, and talks
 * to the game server through signed HTTP GET requests. Each kind of write (level, buy, pay, coins,
 * area lock, energy, energy time, tools, user delete) goes out through a Sent…Request method. That
 * method also saves the request's parameters in a persisted list, and the matching callback drops
 * the entry once a response arrives. The SentLast… variants replay saved entries later. Start
 * drives launch: it clears or replays delete-user requests, then sends the default login, which
 * replays the backlog on success. An explicit login merges server player data into local saves
 * through the Compare… methods. The shared connectServerSuc flag turns the first response after a
 * failure into a backlog upload, plus an advertising-config request while no version is known.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BestHTTP;
using TcpClientImplementation;
using GT.Threading;
using UniShare.Json;
using GT.Net;
using TcpClientImplementation.ClientStates;
using System.Net.Sockets;
using UniShare.ES2;
using GT.Utils;

/// <summary>
/// MonoBehaviour-derived singleton. Awake publishes the instance, and Start begins the network
/// sequence, so other scripts should read Instance only after this object's Awake has run.
/// </summary>
public class ConnectionManager : GameBaseBehaviour
{
    /// <summary>
    /// Ad and rate-popup switches. Awake forces all four off, and they change only when
    /// OnAdvFinished parses the server's adv_status block.
    /// </summary>
    public AdvSwitchStruct advSwitchStruct;
    public int ratePopUpIteration;
    /// <summary>
    /// Cache only. Every read of ratePopUpEnabled reloads the value from the save, so a value put
    /// here directly does not survive the next read.
    /// </summary>
    private bool _ratePopUpEnabled;
    /// <summary>
    /// Persists as an int under the current Account's PlayerInfo file, with 1 meaning enabled.
    /// Account must be set first, or the flag is read and written under an empty account key.
    /// </summary>
    public bool ratePopUpEnabled
    {
        get
        {
            // Any stored value other than 1, including a missing entry if LoadInt returns 0 for
            // it, reads back as false.
            int enable = EasySaveManager.LoadInt(Account, FileEnum.PlayerInfo.ToString(), "RatePopUp");
            if (enable == 1)
            {
                _ratePopUpEnabled = true;
            }
            else
            {
                _ratePopUpEnabled = false;
            }
            return _ratePopUpEnabled;
        }
        set
        {
            // Updates the cache and writes 1 or 0 straight to storage, so the next getter call
            // returns what was set here.
            _ratePopUpEnabled = value;
            int enable;
            if (value)
            {
                enable = 1;
            }
            else
            {
                enable = 0;
            }
            EasySaveManager.SaveInt(enable, Account, FileEnum.PlayerInfo.ToString(), "RatePopUp");
        }
    }

    /// <summary>
    /// Set by OnReceiveAdInterstitial when an interstitial has loaded, and cleared again when that
    /// ad is shown at once. Awake resets it to false.
    /// </summary>
    public bool adEnabled = false;
    
    /// <summary>
    /// The last instance to run Awake wins, because Awake assigns it unconditionally.
    /// </summary>
    private static ConnectionManager _instance = null;
    internal static ConnectionManager Instance
    {
        get
        {
            return _instance;
        }    
    }

    /// <summary>
    /// Runs before Start. The platform object and the ad switches must exist before any request
    /// callback can touch them.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        InitPlatform();
        adEnabled = false;
        // OnAdvConnectFinished is static, so this subscription lives on the type, not the
        // instance, and each Awake adds ShowAD once more.
        OnAdvConnectFinished += ShowAD;
        // All ad features start disabled until a successful OnAdvFinished response turns
        // individual ones on.
        advSwitchStruct.adMob = false;
        advSwitchStruct.chartBoost = false;
        advSwitchStruct.offerWall = false;
        advSwitchStruct.ratePopUp = false;
    }
    // Use this for initialization
    private void Start()
    {
        // Seeds the cached rate-popup flag from configuration. The ratePopUpEnabled getter still
        // overrides it with the persisted value on each read.
        _ratePopUpEnabled = ConfigContext.Instance.canRatePopUp;

        //初次安装游戏
        if (PlayerPrefs.GetInt("NotFirstInstall") == 0)
        {
            // Order matters: ResetLastRequest empties every saved queue first.
            // SentDeleteUserRequest then sees an empty DeleteUserRequest list and stores its own
            // entry for later replay.
            ResetLastRequest();
            SentDeleteUserRequest();
        }
        //非初次安装游戏
        else
        {
            // On later launches, delete-user requests that never got a response are resent before
            // login.
            UploadLastDeleteUserRequest();
        }

        // Runs on every launch after the install check. Its callback, or its fallback timer, is
        // what finally posts OnLastInfoUpdated to the UI.
        SentDefLoginRequest();
    }

    /// <summary>
    /// Raised with true only after OnAdvFinished parsed a server config. It is raised with false
    /// when the request did not finish or the body failed to deserialize.
    /// </summary>
    public static Action<bool> OnAdvConnectFinished;
    private void ShowAD(bool connect)
    {


    }
    /// <summary>
    /// Sent as the pid parameter on every request. It stays "1" unless something assigns PID.
    /// </summary>
    private string _pID = "1";
    public string PID
    {
        get
        {
            return _pID;
        }
        set
        {
            _pID = ((int)PlatformEnum).ToString();
            _pID = value;
        }
    }
    /// <summary>
    /// Read only by InitPlatform, which Awake calls, so a value assigned through PlatformEnum after
    /// Awake does not change _currentPlatform.
    /// </summary>
    private PlatformNameEnum _platformEnum;
    public PlatformNameEnum PlatformEnum
    {
        get
        {
            return _platformEnum;
        }
        set
        {
            _platformEnum = value;
        }
    }
    /// <summary>
    /// Set only in the IOS branch of InitPlatform. For any other platform it stays null.
    /// </summary>
    private PlatformInterface _currentPlatform;
    public PlatformInterface currentPlatform { get { return _currentPlatform; } }


    /// <summary>
    /// Builds the store platform once. The IOS branch creates the platform and calls InitStore
    /// right away, so the store is ready before any purchase.
    /// </summary>
    private void InitPlatform()
    {
        switch (_platformEnum)
        {
            case PlatformNameEnum.IOS:
                this._currentPlatform = new IOSPlatform();
                (this._currentPlatform as IOSPlatform).InitStore();
                break;
            case PlatformNameEnum.ThreeSixty:
                break;

            default:
                break;
        }
    }

    private void InitConnection()
    {

    }

    /// <summary>
    /// Forwards to the platform object. With a non-IOS platform _currentPlatform is null and this
    /// call throws NullReferenceException.
    /// </summary>
    public void PurchaseItem(string productID)
    {
        _currentPlatform.PurchaseItem(productID);
    }


    private LoginTypeEnum _loginTypeEnum;
    public LoginTypeEnum LoginTypeEnum
    {
        get
        {
            return this._loginTypeEnum;
        }
        set
        {
            _loginTypeEnum = value;
        }
    }
    /// <summary>
    /// Sent as openid on most write requests. It stays empty unless assigned, and the default login
    /// sends an empty openid regardless.
    /// </summary>
    private string _openID = String.Empty;
    public string OpenID
    {
        get
        {
            return _openID;
        }
        set
        {
            _openID = value;
        }
    }

    /// <summary>
    /// Lazily filled from SystemInfo.deviceUniqueIdentifier and then cached. Login callbacks also
    /// copy it into Account.
    /// </summary>
    private string _uuid = String.Empty;
    public string Uuid
    {
        get
        {
            // The comparison re-queries the device id only while the cache is still empty.
            if (_uuid == String.Empty)
            {
                _uuid = SystemInfo.deviceUniqueIdentifier;
            }
            return _uuid;
        }
    }

    /// <summary>
    /// Serialized so a value can be set in the inspector. The property setter is what also writes
    /// it to the common save.
    /// </summary>
    [SerializeField]
    private string _account = String.Empty;
    public string Account
    {
        get
        {
            return _account;
        }
        set
        {
            _account = value;
            // Saves the login type and account together. For example, login type 2 and account abc
            // store "2:abc" under Account. LoginTypeEnum must therefore be set before Account.
            string acc = ((int)this.LoginTypeEnum).ToString() + ":" + value;
            EasySaveManager.SaveCommonString(acc, FileEnum.CommonInfo.ToString(), "Account");
        }
    }

    private string _area = String.Empty;
    public string Area
    {
        get
        {
            return _area;
        }
        set
        {
            _area = value;
        }
    }

    /// <summary>
    /// Tracks whether the last server exchange succeeded. When a write callback sees it false and
    /// then gets a response, it replays the saved backlog before setting it true.
    /// </summary>
    public bool connectServerSuc;
    /// <summary>
    /// Set once GetDailyGiftInfo has filled GiftInfoList, Today_n and Reward_n from a login
    /// response.
    /// </summary>
    public bool gettedGiftConfig;
    /// <summary>
    /// Blocks a second SentLoginRequest while one is in flight. The login callback paths clear it
    /// after posting OnUserLogined.
    /// </summary>
    public bool isConnecting;
    
    /// <summary>
    /// Rebuilt in place by GetDailyGiftInfo on every login that carries reward data. Callers
    /// holding this list see it cleared and refilled.
    /// </summary>
    private List<GiftInfoData> _giftInfoList = new List<GiftInfoData>();
    public List<GiftInfoData> GiftInfoList
    {
        get
        {
            return _giftInfoList;
        }
        set
        {
            _giftInfoList = value;
        }
    }

    private int _today_n;
    public int Today_n
    {
        get
        {
            return _today_n;
        }
        set
        {
            _today_n = value;
        }
    }

    private int _reward_n;
    public int Reward_n
    {
        get
        {
            return _reward_n;
        }
        set
        {
            _reward_n = value;
        }
    }

    /// <summary>
    /// Guards SentDayRewardRequest against overlapping requests. Failure paths clear it. A success
    /// leaves it set, so later calls return at the guard until the field is cleared.
    /// </summary>
    public bool isRecivingGift = false;

    /// <summary>
    /// When true, each callback logs the raw response text or the exception message and stack
    /// trace.
    /// </summary>
    public bool debugEnable = false;

    /// <summary>
    /// Filled from the version field of the advertising response. While it is empty, the first
    /// successful write after a failure also requests the advertising config.
    /// </summary>
    private string _currentVersion = String.Empty;
    public string currentVersion
    {
        get { return _currentVersion; }
        set { _currentVersion = value; }
    }

    /// <summary>
    /// Appended to the concatenated parameter values before hashing in ConvertDataToUrl. The server
    /// must use the same key to accept the sig.
    /// </summary>
    private string md5_key = "YOUR_SIGNING_KEY";
    /// <summary>
    /// Taken from the GAME_SERVER_URL environment variable when it is set, otherwise from the
    /// built-in default. Each endpoint path below is appended to it.
    /// </summary>
    private string baseUrl = (Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://203.0.113.10:8080") + "/game/htdocs";
    /// <summary>
    /// Paths are relative to baseUrl. The energy and energy-time requests share energyUrl and
    /// differ only in the parameters their callers pass.
    /// </summary>
    private string loginUrl = "/index.php/api/login";
    private string levelUrl = "/index.php/api/level";
    private string buyUrl = "/index.php/api/buy";
    private string payUrl = "/index.php/api/pay";
    private string addcoinsUrl = "/index.php/api/addcoins";
    private string advUrl = "/index.php/api/adv";
    private string dayrewardUrl = "/index.php/api/dayreward";
    private string levelLeaderUrl = "/index.php/api/forder";
    private string totalLeaderUrl = "/index.php/api/order";
    private string areaLockUrl = "/index.php/api/area_lock";
    private string energyUrl = "/index.php/api/energy";
    private string toolsUrl = "/index.php/api/tools";
    private string deleteUserUrl = "/index.php/api/deleteuser";

    #region Request

    #region DefaultRequestServer OnDefaultRequestFinished

    //default request
    private void SentDefLoginRequest()
    {
        // With server use disabled, no request is sent. OnLastInfoUpdated is posted after a 0.1 s
        // wait through ScheduledTaskManager instead, so listeners still get the signal.
        if (TileGameManager.Instance.isConnectServer == false)
        {
            ScheduledTaskManager.main.WaitFor(0.1f).Then(()=>{
                NotifyUtil.SendNotifyToUI(UIMessageEnum.OnLastInfoUpdated);
            });
            return;
        }
        // A login is attempted only on a later launch with a saved Account. A fresh install or a
        // missing account takes the else branch and only notifies the UI.
        if (PlayerPrefs.GetInt("NotFirstInstall") == 1 && EasySaveManager.IsCommonInfoExist(FileEnum.CommonInfo.ToString(), "Account"))
        {
            // nickname and openid are sent as empty strings. Area is whatever was assigned, and
            // empty by default.
            var param = new Dictionary<string, string>();
            param.Add("pid", PID);
            param.Add("uuid", Uuid);
            param.Add("area", Area);
			param.Add("nickname", string.Empty);
			param.Add("openid", string.Empty);

            //1.构建url
            string url = ConvertDataToUrl(param, loginUrl);
            //2.创建httpRequest
            var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnDefaultRequestFinished);
            // Every request in this class uses a 3-second timeout. A slow server therefore counts
            // as a failure and leaves the request in its saved queue.
            httpRequest.Timeout = TimeSpan.FromSeconds(3);
            //3.发送
            httpRequest.Send();
        }
        else
        {
           // Same delayed notification as the offline case, so the UI gets OnLastInfoUpdated
           // whichever branch runs.
           ScheduledTaskManager.main.WaitFor(0.1f).Then(()=>{
                NotifyUtil.SendNotifyToUI(UIMessageEnum.OnLastInfoUpdated);
            });
        }
    }

    /// <summary>
    /// 默认请求回调
    /// </summary>
    private void OnDefaultRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        // Any state other than Finished takes this branch. The flag is cleared, and
        // OnLastInfoUpdated is posted so the UI is not left waiting for the backlog upload.
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;

            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnLastInfoUpdated);

            return;
        }

        if (response != null)
        {
            // A response means the server is reachable. UploadLastRequest then resends every saved
            // queue and posts OnLastInfoUpdated itself.
            this.connectServerSuc = true;
            UploadLastRequest();            
            if (debugEnable)
            {
                Debug.Log("OnDefaultRequestFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            // A finished request with no response but an exception counts as a failed connection
            // and still notifies the UI.
            this.connectServerSuc = false;

            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnLastInfoUpdated);

            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion

    #region LoginRequestServer OnRequestLoginFinished
    /// <summary>
    /// 发起登陆请求
    /// </summary>
    public void SentLoginRequest(Dictionary<string, string> _dic)
    {
        // Returns without notifying anything when a login is already running or server use is off.
        if (TileGameManager.Instance.isConnectServer == false || isConnecting == true)
        {
            return;
        }
        isConnecting = true;
        // Dictionary.Add throws if the caller already put pid, uuid or area in _dic, so callers
        // must pass only the other login fields.
        _dic.Add("pid", PID);
        _dic.Add("uuid", Uuid);
        _dic.Add("area", Area);

        //1.构建url
        string url = ConvertDataToUrl(_dic, loginUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnRequestLoginFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);

        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 登陆请求回调
    /// </summary>
    private void OnRequestLoginFinished(HTTPRequest request, HTTPResponse response)
    {
        // On failure the game still logs in locally. The device id becomes the account, local
        // saves are reset or loaded by the two judge methods, and OnUserLogined is posted.
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;

            this.Account = Uuid;
            BaseJudgeOfInitInfo();
            FirstInstallJudge();
            
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUserLogined);
            isConnecting = false;
            return;
        }
        if (response != null)
        {
            if (debugEnable)
            {
                Debug.Log("OnRequestLoginFinished:  " + response.DataAsText);
            }

            // Set before any save lookup, because IsInfoExist and the player-info calls below are
            // keyed by Account.
            this.Account = Uuid;
            // If the body cannot be deserialized, m_jsonResault is null and the offline path below
            // runs. A missing data key makes the indexer throw instead.
            Dictionary<string, object> m_jsonResault = JsonReader.Deserialize<Dictionary<string, object>>(response.DataAsText);
            if (m_jsonResault != null)
            {
                this.connectServerSuc = true;

                // CurPlayID in this account's PlayerInfo is the marker that local progress exists.
                if (EasySaveManager.IsInfoExist(Account, FileEnum.PlayerInfo.ToString(), "CurPlayID"))
                {
                    // On a fresh install with leftover local progress, the local data is reset to
                    // starting values instead of being merged with the server data.
                    if (PlayerPrefs.GetInt("NotFirstInstall") == 0)
                    {
                        var _dataDic = m_jsonResault["data"] as Dictionary<string, object>;
                        GetDailyGiftInfo(_dataDic);

                        InitPlayerInfo();
                        ConfigContext.Instance.SetPlayerInfo(Account);

                        NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUserLogined);
                        isConnecting = false;
                        return;
                    }
                }
                else
                {
                    // No local progress yet: a new local player is created and the server's level,
                    // coin and area data is not merged in.
                    var _dataDic = m_jsonResault["data"] as Dictionary<string, object>;
                    GetDailyGiftInfo(_dataDic);

                    ConfigContext.Instance.CreateNewPlayerInfo(Account);
                    NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUserLogined);
                    isConnecting = false;
                    return;
                }
                // Reached only when local progress exists and it is not a fresh install. The full
                // merge runs and clears isConnecting at its end.
                AnalyzaLoginJson(m_jsonResault);
            }
            else
            {
                // Same local fallback as a network failure, but Account has already been set to
                // Uuid above.
                this.connectServerSuc = false;
                BaseJudgeOfInitInfo();
                FirstInstallJudge();
                
                NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUserLogined);
                isConnecting = false;
            }

            if (debugEnable)
            {
                Debug.Log("OnRequestLoginFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            this.Account = Uuid;

            BaseJudgeOfInitInfo();
            FirstInstallJudge();
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUserLogined);
            isConnecting = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }

    /// <summary>
    /// Merges a login response into local saves. Daily gift data is always read first. After that,
    /// a new_user flag recreates local data, existing local progress is reconciled field by field,
    /// and otherwise server values are copied in as they are.
    /// </summary>
    private void AnalyzaLoginJson(Dictionary<string, object> _jsonDic)
    {
        var _dataDic = _jsonDic["data"] as Dictionary<string, object>;
        UserData playerInfo = PlayerInfoFromServer(_dataDic);
        List<PlayerLevelData> playerLevelDataList = PlayerLevelDataFromServer(_dataDic);

        GetDailyGiftInfo(_dataDic);

        // new_user is true only when the server sent the text 1 (see PlayerInfoFromServer). Server
        // coins, energy and levels are then ignored.
        if (playerInfo.new_user)
        {
            if (debugEnable)
            {
                Debug.Log("------OnNewUserLogin------");
            }
            ConfigContext.Instance.CreateNewPlayerInfo(Account);
        }
        else
        {
            // Existing local progress: BaseJudgeOfInitInfo may reset it first. Tools and energy
            // then take the server values, while coins, areas and levels go through the Compare
            // methods.
            if (EasySaveManager.IsInfoExist(Account, FileEnum.PlayerInfo.ToString(), "CurPlayID"))
            {
                if (debugEnable)
                {
                    Debug.Log("------OnUserLogin Has Data------");
                }
                BaseJudgeOfInitInfo();
                ConfigContext.Instance.SetPlayerInfo(Account);

                // Item is overwritten only when the server sent a tools value. Otherwise the local
                // item string stays.
                if (playerInfo.tools != null)
                {
                    EasySaveManager.SaveString(playerInfo.tools, Account, FileEnum.PlayerInfo.ToString(), "Item");
                }
                // Energy always takes the server value. When the field was missing, that value is
                // the UserData default.
                EasySaveManager.SaveInt(playerInfo.energy, Account, FileEnum.PlayerInfo.ToString(), "Energy");
                // Keeps the smaller of server and local coins (see CompareCoin), so neither side
                // can raise the saved count during this merge.
                CompareCoin(playerInfo.money);
                CompareAreaLock(playerInfo.area_lock);
                CompareLevelInfo(playerLevelDataList);
            }
            else
            {
                if (debugEnable)
                {
                    Debug.Log("------OnUserLogin No Data------");
                }

                // No local progress: a fresh local player gets the server's tools, energy and
                // coins directly. Areas and levels are still reconciled so unlocks and scores
                // carry over.
                ConfigContext.Instance.CreateNewPlayerInfo(Account);

                if (playerInfo.tools != null)
                {
                    EasySaveManager.SaveString(playerInfo.tools, Account, FileEnum.PlayerInfo.ToString(), "Item");
                }
                EasySaveManager.SaveInt(playerInfo.energy, Account, FileEnum.PlayerInfo.ToString(), "Energy");
                // Coin is written without comparison here, unlike the CompareCoin path above.
                EasySaveManager.SaveInt(playerInfo.money, Account, FileEnum.PlayerInfo.ToString(), "Coin");
                CompareAreaLock(playerInfo.area_lock);
                CompareLevelInfo(playerLevelDataList);
            }
        }
        NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUserLogined);
        isConnecting = false;
    }

    /// <summary>
    /// Resets local player data to starting values when either reset condition is set. The
    /// NewPassWord flag triggers only once, because it is written back as 0.
    /// </summary>
    private void BaseJudgeOfInitInfo()
    {
        if (TileGameManager.Instance.isDeleteDefaultFolder)
        {
            InitPlayerInfo();
        }

        // Only the exact string 1 triggers the reset. Any other stored value, or no value, leaves
        // local data alone.
        if (EasySaveManager.IsCommonInfoExist(FileEnum.CommonInfo.ToString(), "NewPassWord"))
        {
            string temp = EasySaveManager.LoadCommonString(FileEnum.CommonInfo.ToString(), "NewPassWord");
            if (temp == "1")
            {
                InitPlayerInfo();
                EasySaveManager.SaveCommonString("0", FileEnum.CommonInfo.ToString(), "NewPassWord");
            }
        }
    }

    /// <summary>
    /// Chooses between loading and creating local player data when login went through the local
    /// path. On a fresh install, existing progress is reset before loading. A NotFirstInstall value
    /// other than 0 or 1 with existing progress does nothing.
    /// </summary>
    private void FirstInstallJudge()
    {
        if (EasySaveManager.IsInfoExist(Account, FileEnum.PlayerInfo.ToString(), "CurPlayID"))
        {
            if (PlayerPrefs.GetInt("NotFirstInstall") == 0)
            {
                InitPlayerInfo();
                ConfigContext.Instance.SetPlayerInfo(Account);
            }
            else if(PlayerPrefs.GetInt("NotFirstInstall") == 1)
            {
                ConfigContext.Instance.SetPlayerInfo(Account);
            }
        }
        else
        {
            ConfigContext.Instance.CreateNewPlayerInfo(Account);
        }
    }
    #endregion

    #region LevelInfoServer OnLevelInfoFinished
    /// <summary>
    /// 关卡信息请求
    /// </summary>
    public void SentLevelInfoRequest(Dictionary<string, string> _dic)
    {
        // Offline, the call returns before anything is saved, so a level result made while
        // isConnectServer is false is neither sent nor queued.
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        // These keys are added to the caller's dictionary, which then also receives t from
        // ConvertDataToUrl. Passing a dictionary that already holds any of them throws.
        _dic.Add("pid", PID);
        _dic.Add("uuid", Uuid);
        _dic.Add("openid", OpenID);

        //1.构建url
        string url = ConvertDataToUrl(_dic, levelUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnLevelInfoFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();

        //LevelInfoUploadRequest操作
        string currentInfo = ConvertTool.ConvertDicToStringNoT(_dic);
        // Tag holds the same serialized string that is appended to the saved list below.
        // OnLevelInfoFinished can then remove exactly this entry through RemoveSavedRequest.
        httpRequest.Tag = currentInfo;
        List<string> tempList = new List<string>();
        // Append-only queue: the existing list is loaded, the new entry is added and the whole
        // list is saved. For example, with two unsent results saved, this call stores three.
        if (EasySaveManager.IsCommonInfoExist(FileEnum.LevelInfoRequest.ToString(), FileEnum.LevelInfoRequest.ToString()))
        {
            tempList = EasySaveManager.LoadCommonStringList(FileEnum.LevelInfoRequest.ToString(), FileEnum.LevelInfoRequest.ToString());
        }
        tempList.Add(currentInfo);
        EasySaveManager.SaveCommonStringList(tempList, FileEnum.LevelInfoRequest.ToString(), FileEnum.LevelInfoRequest.ToString());
    }

    /// <summary>
    /// 关卡信息请求回调
    /// </summary>
    private void OnLevelInfoFinished(HTTPRequest request, HTTPResponse response)
    {
        // On failure the entry stays queued for the next UploadLastRequest. Only the connection
        // flag changes.
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;
            return;
        }
        if (response != null)
        {
            // Any response counts as delivered, without checking IsSuccess, so the saved entry is
            // dropped.
            RemoveSavedRequest(FileEnum.LevelInfoRequest, request);

            // First response after a failed exchange: the whole backlog is resent. The advertising
            // config is requested if it was never received.
            if (!this.connectServerSuc)
            {                
                UploadLastRequest();

                if(currentVersion == String.Empty)
                {
                    SentAdvertisingRequest();
                }                
            }

            this.connectServerSuc = true;
            if (debugEnable)
            {
                Debug.Log("OnLevelInfoFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }

    /// <summary>
    /// 上次关卡信息请求
    /// </summary>
    public void SentLastLevelInfoRequest(Dictionary<string, string> _dic)
    {
        // Replays an already-complete saved parameter set. pid, uuid and openid are not added
        // again, because the dictionary came from the saved string.
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        //1.构建url
        string url = ConvertDataToUrl(_dic, levelUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnLastLevelInfoFinished);
        // Tag lets the callback remove the matching saved entry. It must equal the string stored
        // when the request was first queued.
        httpRequest.Tag = ConvertTool.ConvertDicToStringNoT(_dic);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 上次关卡信息请求回调
    /// </summary>
    private void OnLastLevelInfoFinished(HTTPRequest request, HTTPResponse response)
    {
        // Unlike the live callback, replay requires IsSuccess. A failed replay leaves its entry
        // queued and does not touch connectServerSuc.
        if (response != null && response.IsSuccess)
        {
            RemoveSavedRequest(FileEnum.LevelInfoRequest, request);
            if (debugEnable)
            {
                Debug.Log("OnLastLevelInfoFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion

    #region ConsumptionServer OnConsumptionFinished
    /// <summary>
    /// 购买信息请求
    /// </summary>
    public void SentConsumptionRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        // Same queue-and-send pattern as level info, using buyUrl and the ConsumptionRequest list.
        _dic.Add("pid", PID);
        _dic.Add("uuid", Uuid);
        _dic.Add("openid", OpenID);

        //1.构建url
        string url = ConvertDataToUrl(_dic, buyUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnConsumptionFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();

        //ConsumptionRequest操作
        string currentInfo = ConvertTool.ConvertDicToStringNoT(_dic);
        // The serialized parameters become both the Tag and the new queue entry, so a response
        // removes only this purchase record.
        httpRequest.Tag = currentInfo;
        List<string> tempList = new List<string>();
        if (EasySaveManager.IsCommonInfoExist(FileEnum.ConsumptionRequest.ToString(), FileEnum.ConsumptionRequest.ToString()))
        {
            tempList = EasySaveManager.LoadCommonStringList(FileEnum.ConsumptionRequest.ToString(), FileEnum.ConsumptionRequest.ToString());
        }
        tempList.Add(currentInfo);
        EasySaveManager.SaveCommonStringList(tempList, FileEnum.ConsumptionRequest.ToString(), FileEnum.ConsumptionRequest.ToString());
    }

    /// <summary>
    /// 购买信息请求回调
    /// </summary>
    private void OnConsumptionFinished(HTTPRequest request, HTTPResponse response)
    {
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;
            return;
        }
        if (response != null)
        {
            // Clears this purchase from the queue before any backlog replay, so the replay below
            // does not resend it.
            RemoveSavedRequest(FileEnum.ConsumptionRequest, request);

            if (!this.connectServerSuc)
            {
                UploadLastRequest();

                if (currentVersion == String.Empty)
                {
                    SentAdvertisingRequest();
                }
            }

            this.connectServerSuc = true;
            if (debugEnable)
            {
                Debug.Log("OnConsumptionFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }

    /// <summary>
    /// 上次购买请求
    /// </summary>
    public void SentLastConsumptionRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        //1.构建url
        string url = ConvertDataToUrl(_dic, buyUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnLastConsumptionFinished);
        // Tag ties this replay to its saved ConsumptionRequest entry.
        httpRequest.Tag = ConvertTool.ConvertDicToStringNoT(_dic);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 上次购买请求回调
    /// </summary>
    private void OnLastConsumptionFinished(HTTPRequest request, HTTPResponse response)
    {
        // Only a successful replay removes the entry. Failures are retried on the next backlog
        // upload.
        if (response != null && response.IsSuccess)
        {
            RemoveSavedRequest(FileEnum.ConsumptionRequest, request);
            if (debugEnable)
            {
                Debug.Log("OnLastConsumptionFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion

    #region RechargeServer OnRechargeFinished

    /// <summary>
    /// 充值信息请求
    /// </summary>
    public void SentRechargeRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        // Recharge results are queued under ReChargeRequest and sent to payUrl, with the same pid,
        // uuid and openid keys added.
        _dic.Add("pid", PID);
        _dic.Add("uuid", Uuid);
        _dic.Add("openid", OpenID);

        //1.构建url
        string url = ConvertDataToUrl(_dic, payUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnRechargeFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();

        //ReChargeRequest操作
        string currentInfo = ConvertTool.ConvertDicToStringNoT(_dic);
        // Tag holds the serialized parameters, so OnRechargeFinished can remove this exact entry.
        httpRequest.Tag = currentInfo;
        List<string> tempList = new List<string>();
        if (EasySaveManager.IsCommonInfoExist(FileEnum.ReChargeRequest.ToString(), FileEnum.ReChargeRequest.ToString()))
        {
            tempList = EasySaveManager.LoadCommonStringList(FileEnum.ReChargeRequest.ToString(), FileEnum.ReChargeRequest.ToString());
        }
        tempList.Add(currentInfo);
        EasySaveManager.SaveCommonStringList(tempList, FileEnum.ReChargeRequest.ToString(), FileEnum.ReChargeRequest.ToString());
    }

    /// <summary>
    /// 充值信息请求回调
    /// </summary>
    private void OnRechargeFinished(HTTPRequest request, HTTPResponse response)
    {
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;
            return;
        }
        if (response != null)
        {
            // A delivered recharge leaves the queue before UploadLastRequest can run.
            RemoveSavedRequest(FileEnum.ReChargeRequest, request);

            if (!this.connectServerSuc)
            {
                UploadLastRequest();

                if (currentVersion == String.Empty)
                {
                    SentAdvertisingRequest();
                }
            }

            this.connectServerSuc = true;
            if (debugEnable)
            {
                Debug.Log("OnRechargeFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }

    /// <summary>
    /// 上次充值请求
    /// </summary>
    public void SentLastRechargeRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        //1.构建url
        string url = ConvertDataToUrl(_dic, payUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnLastRechargeFinished);
        // Tag matches the saved ReChargeRequest entry for removal on success.
        httpRequest.Tag = ConvertTool.ConvertDicToStringNoT(_dic);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 上次充值请求回调
    /// </summary>
    private void OnLastRechargeFinished(HTTPRequest request, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            RemoveSavedRequest(FileEnum.ReChargeRequest, request);
            if (debugEnable)
            {
                Debug.Log("OnLastConsumptionFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion

    #region AddCoinsServer OnAddCoinsFinished

    /// <summary>
    /// 添加金币请求
    /// </summary>
    public void SentAddCoinsRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        // Coin additions are queued under AddCoinsRequest. They are replayed first in
        // UploadLastRequest.
        _dic.Add("pid", PID);
        _dic.Add("uuid", Uuid);
        _dic.Add("openid", OpenID);

        //1.构建url
        string url = ConvertDataToUrl(_dic, addcoinsUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnAddCoinsFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();

        //AddCoinsRequest操作
        string currentInfo = ConvertTool.ConvertDicToStringNoT(_dic);
        // Tag and queue entry are the same string, so RemoveSavedRequest can match them.
        httpRequest.Tag = currentInfo;
        List<string> tempList = new List<string>();
        if (EasySaveManager.IsCommonInfoExist(FileEnum.AddCoinsRequest.ToString(), FileEnum.AddCoinsRequest.ToString()))
        {
            tempList = EasySaveManager.LoadCommonStringList(FileEnum.AddCoinsRequest.ToString(), FileEnum.AddCoinsRequest.ToString());
        }
        tempList.Add(currentInfo);
        EasySaveManager.SaveCommonStringList(tempList, FileEnum.AddCoinsRequest.ToString(), FileEnum.AddCoinsRequest.ToString());
    }

    /// <summary>
    /// 添加金币请求回调
    /// </summary>
    private void OnAddCoinsFinished(HTTPRequest request, HTTPResponse response)
    {
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;
            return;
        }
        if (response != null)
        {
            // The entry is removed on any response, regardless of the body.
            RemoveSavedRequest(FileEnum.AddCoinsRequest, request);

            if (!this.connectServerSuc)
            {
                UploadLastRequest();

                if (currentVersion == String.Empty)
                {
                    SentAdvertisingRequest();
                }
            }

            this.connectServerSuc = true;
            if (debugEnable)
            {
                Debug.Log("OnRechargeFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }

    /// <summary>
    /// 上次添加金币请求
    /// </summary>
    public void SentLastAddCoinsRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        //1.构建url
        string url = ConvertDataToUrl(_dic, addcoinsUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnLastAddCoinsFinished);
        // Tag lets OnLastAddCoinsFinished remove the saved entry after a successful replay.
        httpRequest.Tag = ConvertTool.ConvertDicToStringNoT(_dic);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 上次添加金币请求回调
    /// </summary>
    private void OnLastAddCoinsFinished(HTTPRequest request, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            RemoveSavedRequest(FileEnum.AddCoinsRequest, request);
            if (debugEnable)
            {
                Debug.Log("OnLastConsumptionFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion

    #region AdvertisingServer OnAdvFinished
    /// <summary>
    /// 广告信息请求
    /// </summary>
    public void SentAdvertisingRequest()
    {
        // Sends only pid, so the response is the same config for every player of that platform id.
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        var param = new Dictionary<string, string>();
        param.Add("pid", PID);

        //1.构建url
        string url = ConvertDataToUrl(param, advUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnAdvFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 广告信息请求回调
    /// </summary>
    private void OnAdvFinished(HTTPRequest request, HTTPResponse response)
    {
        bool isSuc = false;
        // Any unfinished state reports false to OnAdvConnectFinished right away.
        if (request.State != HTTPRequestStates.Finished)
        {
            if (OnAdvConnectFinished != null)
            {
                OnAdvConnectFinished(isSuc);
            }
            return;
        }

        if (response != null)
        {
            // An empty body is logged and the method returns here, so OnAdvConnectFinished is not
            // raised for this response.
            if (response.DataAsText == String.Empty)
            {
                Debug.LogError("HTTPResponse json is null");
                return;
            }

            var _dic = JsonReader.Deserialize<Dictionary<string, object>>(response.DataAsText);
            if (_dic != null)
            {
                // The data key must exist. The Dictionary indexer throws KeyNotFoundException when
                // it is absent.
                var _dataDic = _dic["data"] as Dictionary<string, object>;
                // The null check covers only an adv_status key whose value is null. A missing key
                // still throws, as for data above.
                if (_dataDic["adv_status"] != null)
                {

                    var _advDic = _dataDic["adv_status"] as Dictionary<string, object>;
                    // Each switch is true only when its value's text is exactly on. For example,
                    // chartBoost on and adMob off set chartBoost true and adMob false.
                    this.advSwitchStruct.chartBoost = _advDic["chartBoost"].ToString() == "on" ? true : false;
                    this.advSwitchStruct.ratePopUp = _advDic["ratePopUp"].ToString() == "on" ? true : false;                    
                    this.advSwitchStruct.offerWall = _advDic["offerWall"].ToString() == "on" ? true : false;
                    this.advSwitchStruct.adMob = _advDic["adMob"].ToString() == "on" ? true : false;
                }
                // Filling currentVersion stops write callbacks from requesting this config again
                // after later reconnects.
                _currentVersion = _dataDic["version"].ToString();
                // The Version entry is written only the first time, so later server versions
                // update _currentVersion but not the saved value.
                if (!EasySaveManager.IsCommonInfoExist(FileEnum.CommonInfo.ToString(), "Version"))
                {
                    EasySaveManager.SaveCommonString(_currentVersion, FileEnum.CommonInfo.ToString(), "Version");
                }
                isSuc = true;
            }
            else
            {
                isSuc = false;
            }


            if (debugEnable)
            {
                Debug.Log("OnAdvFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            isSuc = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }

        // Reached after a parsed response, a failed parse, or a null response. isSuc is true only
        // when the body deserialized.
        if (OnAdvConnectFinished != null)
        {
            OnAdvConnectFinished(isSuc);
        }
    }
    #endregion

    #region DayRewardServer OnDayRewardFinished

    /// <summary>
    /// 每日登陆请求
    /// </summary>
    public void SentDayRewardRequest()
    {
        // Both conditions return silently. While a request is pending, or after a success,
        // repeated taps send nothing.
        if (TileGameManager.Instance.isConnectServer == false || isRecivingGift)
        {
            return;
        }
        // Set before sending. Only the failure paths in OnDayRewardFinished clear it.
        isRecivingGift = true;
        var param = new Dictionary<string, string>();
        param.Add("pid", PID);
        param.Add("uuid", Uuid);
        param.Add("openid", OpenID);

        //1.构建url
        string url = ConvertDataToUrl(param, dayrewardUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnDayRewardFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 每日登陆请求回调
    /// </summary>
    private void OnDayRewardFinished(HTTPRequest request, HTTPResponse response)
    {
        // A failure clears both flags and posts OnDayRewardFailed, so the UI can allow another
        // attempt.
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;
            this.isRecivingGift = false;
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnDayRewardFailed);
            return;
        }

        if (response != null)
        {
            if (!this.connectServerSuc)
            {
                UploadLastRequest();
                if (currentVersion == String.Empty)
                {
                    SentAdvertisingRequest();
                }
            }
            // Daily rewards are not queued. A response here is the only confirmation, and the UI
            // is told through OnDailyGiftReceiveSuc.
            this.connectServerSuc = true;
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnDailyGiftReceiveSuc);
            if (debugEnable)
            {
                Debug.Log("OnDayRewardFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            this.isRecivingGift = false;
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnDayRewardFailed);
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion

    #region AreaLockServer OnAreaLockFinished
    /// <summary>
    /// 区域开启请求
    /// </summary>
    public void SentAreaLockRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        // Area unlocks are queued under AreaLockRequest. CompareAreaLock also calls this method to
        // push local unlocks to the server.
        _dic.Add("pid", PID);
        _dic.Add("uuid", Uuid);
        _dic.Add("openid", OpenID);

        //1.构建url
        string url = ConvertDataToUrl(_dic, areaLockUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnAreaLockFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();

        //AreaLockRequest操作
        string currentInfo = ConvertTool.ConvertDicToStringNoT(_dic);
        // Tag is the same serialized string that is appended to the AreaLockRequest list.
        httpRequest.Tag = currentInfo;
        List<string> tempList = new List<string>();
        if (EasySaveManager.IsCommonInfoExist(FileEnum.AreaLockRequest.ToString(), FileEnum.AreaLockRequest.ToString()))
        {
            tempList = EasySaveManager.LoadCommonStringList(FileEnum.AreaLockRequest.ToString(), FileEnum.AreaLockRequest.ToString());
        }
        tempList.Add(currentInfo);
        EasySaveManager.SaveCommonStringList(tempList, FileEnum.AreaLockRequest.ToString(), FileEnum.AreaLockRequest.ToString());
    }

    /// <summary>
    /// 区域开启请求回调
    /// </summary>
    private void OnAreaLockFinished(HTTPRequest request, HTTPResponse response)
    {
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;
            return;
        }
        if (response != null)
        {
            // The matching area-lock entry is dropped as soon as a response arrives.
            RemoveSavedRequest(FileEnum.AreaLockRequest, request);

            if (!this.connectServerSuc)
            {
                UploadLastRequest();

                if (currentVersion == String.Empty)
                {
                    SentAdvertisingRequest();
                }
            }

            this.connectServerSuc = true;
            if (debugEnable)
            {
                Debug.Log("OnAreaLockFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }

    /// <summary>
    /// 上次区域开启请求
    /// </summary>
    public void SentLastAreaLockRRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        //1.构建url
        string url = ConvertDataToUrl(_dic, areaLockUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnLastAreaLockFinished);
        // Tag pairs the replay with its saved entry for removal in OnLastAreaLockFinished.
        httpRequest.Tag = ConvertTool.ConvertDicToStringNoT(_dic);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 上次区域开启请求回调
    /// </summary>
    private void OnLastAreaLockFinished(HTTPRequest request, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            RemoveSavedRequest(FileEnum.AreaLockRequest, request);
            if (debugEnable)
            {
                Debug.Log("OnLastAreaLockFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion

    #region EnergyServer OnEnergyFinished
    /// <summary>
    /// 体力请求
    /// </summary>
    public void SentEnergyRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        // Energy updates are queued under EnergyRequest with the usual identity keys added.
        _dic.Add("pid", PID);
        _dic.Add("uuid", Uuid);
        _dic.Add("openid", OpenID);

        //1.构建url
        string url = ConvertDataToUrl(_dic, energyUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnEnergyFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();

        //EnergyRequest操作
        string currentInfo = ConvertTool.ConvertDicToStringNoT(_dic);
        // The same string serves as Tag and queue entry.
        httpRequest.Tag = currentInfo;
        List<string> tempList = new List<string>();
        if (EasySaveManager.IsCommonInfoExist(FileEnum.EnergyRequest.ToString(), FileEnum.EnergyRequest.ToString()))
        {
            tempList = EasySaveManager.LoadCommonStringList(FileEnum.EnergyRequest.ToString(), FileEnum.EnergyRequest.ToString());
        }
        tempList.Add(currentInfo);
        EasySaveManager.SaveCommonStringList(tempList, FileEnum.EnergyRequest.ToString(), FileEnum.EnergyRequest.ToString());
    }

    /// <summary>
    /// 体力请求回调
    /// </summary>
    private void OnEnergyFinished(HTTPRequest request, HTTPResponse response)
    {
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;
            return;
        }
        if (response != null)
        {
            // The saved energy entry is removed on any response.
            RemoveSavedRequest(FileEnum.EnergyRequest, request);

            if (!this.connectServerSuc)
            {
                UploadLastRequest();

                if (currentVersion == String.Empty)
                {
                    SentAdvertisingRequest();
                }
            }

            this.connectServerSuc = true;
            if (debugEnable)
            {
                Debug.Log("OnEnergyFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }

    /// <summary>
    /// 上次体力请求
    /// </summary>
    public void SentLastEnergyRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        //1.构建url
        string url = ConvertDataToUrl(_dic, energyUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnLastEnergyFinished);
        // Tag links this replay to its saved EnergyRequest entry.
        httpRequest.Tag = ConvertTool.ConvertDicToStringNoT(_dic);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 上次体力请求回调
    /// </summary>
    private void OnLastEnergyFinished(HTTPRequest request, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            RemoveSavedRequest(FileEnum.EnergyRequest, request);
            if (debugEnable)
            {
                Debug.Log("OnLastEnergyFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion

    #region EnergyTimeServer OnEnergyTimeFinished
    /// <summary>
    /// 体力时间更新请求
    /// </summary>
    public void SentEnergyTimeRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        // Uses the same endpoint as SentEnergyRequest but a separate EnergyTimeRequest queue, so
        // the two kinds are replayed independently.
        _dic.Add("pid", PID);
        _dic.Add("uuid", Uuid);
        _dic.Add("openid", OpenID);

        //1.构建url
        string url = ConvertDataToUrl(_dic, energyUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnEnergyTimeFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();

        //EnergyTimeRequest操作
        string currentInfo = ConvertTool.ConvertDicToStringNoT(_dic);
        // Tag matches the EnergyTimeRequest entry saved just below.
        httpRequest.Tag = currentInfo;
        List<string> tempList = new List<string>();
        if (EasySaveManager.IsCommonInfoExist(FileEnum.EnergyTimeRequest.ToString(), FileEnum.EnergyTimeRequest.ToString()))
        {
            tempList = EasySaveManager.LoadCommonStringList(FileEnum.EnergyTimeRequest.ToString(), FileEnum.EnergyTimeRequest.ToString());
        }
        tempList.Add(currentInfo);
        EasySaveManager.SaveCommonStringList(tempList, FileEnum.EnergyTimeRequest.ToString(), FileEnum.EnergyTimeRequest.ToString());
    }

    /// <summary>
    /// 体力时间请求回调
    /// </summary>
    private void OnEnergyTimeFinished(HTTPRequest request, HTTPResponse response)
    {
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;
            return;
        }
        if (response != null)
        {
            // The saved entry for this energy-time update is removed on response.
            RemoveSavedRequest(FileEnum.EnergyTimeRequest, request);

            if (!this.connectServerSuc)
            {
                UploadLastRequest();

                if (currentVersion == String.Empty)
                {
                    SentAdvertisingRequest();
                }
            }

            this.connectServerSuc = true;
            if (debugEnable)
            {
                Debug.Log("OnEnergyTimeFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }

    /// <summary>
    /// 上次体力时间请求
    /// </summary>
    public void SentLastEnergyTimeRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        //1.构建url
        string url = ConvertDataToUrl(_dic, energyUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnLastEnergyTimeFinished);
        // Tag lets a successful replay drop its saved EnergyTimeRequest entry.
        httpRequest.Tag = ConvertTool.ConvertDicToStringNoT(_dic);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 上次体力时间请求回调
    /// </summary>
    private void OnLastEnergyTimeFinished(HTTPRequest request, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            RemoveSavedRequest(FileEnum.EnergyTimeRequest, request);
            if (debugEnable)
            {
                Debug.Log("OnLastEnergyTimeFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion

    #region ToolsServer OnToolsFinished
    /// <summary>
    /// 道具请求
    /// </summary>
    public void SentToolsRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        // The tools request keeps only the latest state instead of a list.
        _dic.Add("pid", PID);
        _dic.Add("uuid", Uuid);
        _dic.Add("openid", OpenID);

        //1.构建url
        string url = ConvertDataToUrl(_dic, toolsUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnToolsFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();

        //ToolsRequest操作
        string currentInfo = ConvertTool.ConvertDicToStringNoT(_dic);
        // Overwrites the single saved ToolsRequest string, so an older unsent tools update is
        // replaced by this one.
        EasySaveManager.SaveCommonString(currentInfo, FileEnum.ToolsRequest.ToString(), FileEnum.ToolsRequest.ToString());
    }

    /// <summary>
    /// 道具请求回调
    /// </summary>
    private void OnToolsFinished(HTTPRequest request, HTTPResponse response)
    {
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;
            return;
        }
        if (response != null)
        {
            // Clears the saved tools string to empty on response. UploadLastRequest treats an
            // empty string as nothing to resend.
            EasySaveManager.SaveCommonString(String.Empty, FileEnum.ToolsRequest.ToString(), FileEnum.ToolsRequest.ToString());

            if (!this.connectServerSuc)
            {
                UploadLastRequest();

                if (currentVersion == String.Empty)
                {
                    SentAdvertisingRequest();
                }
            }

            this.connectServerSuc = true;
            if (debugEnable)
            {
                Debug.Log("OnToolsFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }

    /// <summary>
    /// 上次道具请求
    /// </summary>
    public void SentLastToolsRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        //1.构建url
        string url = ConvertDataToUrl(_dic, toolsUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnLastToolsFinished);
        // No Tag is set, because the tools queue holds one string and the callback clears it
        // outright.
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    /// <summary>
    /// 上次道具请求回调
    /// </summary>
    private void OnLastToolsFinished(HTTPRequest request, HTTPResponse response)
    {
        // Any response, including an error status, clears the saved tools string.
        if (response != null)
        {
            EasySaveManager.SaveCommonString(String.Empty, FileEnum.ToolsRequest.ToString(), FileEnum.ToolsRequest.ToString());
            if (debugEnable)
            {
                Debug.Log("OnLastToolsFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion

    #region DeleteUserServer OnDeleteUserFinished
    /// <summary>
    /// Sent on a fresh install after ResetLastRequest. The request is queued only if no earlier
    /// delete request is waiting.
    /// </summary>
    public void SentDeleteUserRequest()
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        var param = new Dictionary<string, string>();
        param.Add("pid", PID);
        param.Add("uuid", Uuid);
        param.Add("openid", OpenID);

        //1.构建url
        string url = ConvertDataToUrl(param, deleteUserUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnDeleteUserFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();

        //DeleteUserRequest操作
        string currentInfo = ConvertTool.ConvertDicToStringNoT(param);
        List<string> tempList = new List<string>();
        if (EasySaveManager.IsCommonInfoExist(FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString()))
        {
            tempList = EasySaveManager.LoadCommonStringList(FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString());
        }
        // At most one delete request is stored. If the list already has an entry, this send is not
        // recorded again.
        if (tempList.Count == 0)
        {
            tempList.Add(currentInfo);
            EasySaveManager.SaveCommonStringList(tempList, FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString());
        }
    }

    private void OnDeleteUserFinished(HTTPRequest request, HTTPResponse response)
    {
        if (request.State != HTTPRequestStates.Finished || request.State == HTTPRequestStates.Error || request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut || request.State == HTTPRequestStates.TimedOut)
        {
            this.connectServerSuc = false;
            return;
        }
        if (response != null)
        {
            List<string> tempList = new List<string>();
            if (EasySaveManager.IsCommonInfoExist(FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString()))
            {
                tempList = EasySaveManager.LoadCommonStringList(FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString());
            }
            // Removes the last entry rather than a matching one. With only one entry ever stored
            // by SentDeleteUserRequest, that is the entry for this request.
            if (tempList.Count > 0)
            {
                tempList.RemoveAt(tempList.Count - 1);
                EasySaveManager.SaveCommonStringList(tempList, FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString());
            }

            if (!this.connectServerSuc)
            {
                UploadLastRequest();

                if (currentVersion == String.Empty)
                {
                    SentAdvertisingRequest();
                }
            }

            this.connectServerSuc = true;
            if (debugEnable)
            {
                Debug.Log("OnDayRewardFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            this.connectServerSuc = false;
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }

    /// <summary>
    /// Replays a saved delete request as it is, without adding identity keys or a Tag.
    /// </summary>
    public void SentLastDeleteUserRequest(Dictionary<string, string> _dic)
    {
        if (TileGameManager.Instance.isConnectServer == false)
        {
            return;
        }
        //1.构建url
        string url = ConvertDataToUrl(_dic, deleteUserUrl);
        //2.创建httpRequest
        var httpRequest = new HTTPRequest(new Uri(url), HTTPMethods.Get, false, OnLastDeleteUserFinished);
        httpRequest.Timeout = TimeSpan.FromSeconds(3);
        //3.发送
        httpRequest.Send();
    }

    private void OnLastDeleteUserFinished(HTTPRequest request, HTTPResponse response)
    {
        if (response != null)
        {
            // Any response empties the whole delete queue, not just the replayed entry.
            EasySaveManager.SaveCommonStringList(new List<string>(), FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString());
            if (debugEnable)
            {
                Debug.Log("OnLastEnergyFinished:  " + response.DataAsText);
            }
        }
        else if (request.Exception != null)
        {
            if (debugEnable)
            {
                Debug.LogError(string.Format("{0}: {1}", request.Exception.Message, request.Exception.StackTrace));
            }
        }
    }
    #endregion
    #endregion

    #region Other

    /// <summary>
    /// Saves the server coin count only when it is lower than the local one, or when there is no
    /// local count. Local 120 with server 100 saves 100; local 120 with server 150 keeps 120.
    /// </summary>
    private void CompareCoin(int _coin)
    {
        if (EasySaveManager.IsInfoExist(Account, FileEnum.PlayerInfo.ToString(), "Coin"))
        {
            int localCoin = EasySaveManager.LoadInt(Account, FileEnum.PlayerInfo.ToString(), "Coin");
            // The empty branch leaves a higher or equal server value unapplied.
            if (_coin >= localCoin)
            {
            }
            else if (_coin < localCoin)
            {
                EasySaveManager.SaveInt(_coin, Account, FileEnum.PlayerInfo.ToString(), "Coin");
            }
        }
        else
        {
            EasySaveManager.SaveInt(_coin, Account, FileEnum.PlayerInfo.ToString(), "Coin");
        }
    }

    /// <summary>
    /// Reconciles area unlock flags with the server string. A server-open area that is locally
    /// closed is opened locally. A locally open area that the server has closed makes the full
    /// local state be sent once, and the loop stops.
    /// </summary>
    private void CompareAreaLock(string _area)
    {
        List<int> serverArea = new List<int>();
        // Expects comma-separated pairs whose part after the underscore is the flag. For example,
        // "01_1,02_0" gives [1, 0]. An entry without an underscore throws
        // IndexOutOfRangeException, and a non-number throws FormatException.
        string[] allAreaArr = _area.Split(new char[]{','});
        foreach (string s in allAreaArr)
        {
            string[] tempArr = s.Split(new char[] { '_' });
            serverArea.Add(int.Parse(tempArr[1]));
        }

        for (int i = 0; i < serverArea.Count; i++)
        {
            // The position in the server string picks the area: index 0 is area "01", index 1 is
            // "02".
            int value = ConfigContext.Instance.GetOpenValueByArea("0" + (i + 1));
            if (serverArea[i] == 1 && value == 0)
            {
                ConfigContext.Instance.OpenAreaByArea("0" + (i + 1));
                continue;
            }
            else if (serverArea[i] == 0 && value == 1)
            {
                // One SentAreaLockRequest carries the complete local state from GetAreaLockData,
                // so the loop breaks after the first mismatch.
                var param = new Dictionary<string, string>();
                param.Add("area_lock", ConfigContext.Instance.GetAreaLockData());
                SentAreaLockRequest(param);
                break;
            }
        }
    }

    /// <summary>
    /// Merges level scores between server and local data, keeping the higher score on each side.
    /// Local improvements are uploaded and server improvements are saved locally. Finally
    /// SetLevelIdOfGame recomputes the current and next level ids from the merged list.
    /// </summary>
    private void CompareLevelInfo(List<PlayerLevelData> _serverInfoList)
    {
        // Only levels with a positive high score count as played. Untouched levels are neither
        // uploaded nor compared.
        List<PlayerLevelData> localInfoList = new List<PlayerLevelData>();
        foreach (PlayerLevelData localInfo in ConfigContext.Instance.gameLevelData.playerLevelDataList)
        {
            if (localInfo.highScore > 0)
            {
                localInfoList.Add(localInfo);
            }
        }
        if (_serverInfoList == null || _serverInfoList.Count <= 0)		//Server上没有数据
        {
            if (localInfoList != null && localInfoList.Count > 0)		//Local上有数据
            {
                foreach (PlayerLevelData localInfo in localInfoList)	//数据上传至Server
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("level", localInfo.id);
                    param.Add("star", localInfo.star.ToString());
                    param.Add("score", localInfo.highScore.ToString());
                    param.Add("score_sum", String.Empty);
                    param.Add("tools", String.Empty);
                    SentLevelInfoRequest(param);
                }
            }
            // With no server data, the level ids come straight from the local played list.
            SetLevelIdOfGame(localInfoList);
            return;
        }

        //被污染标准(Local值大于Server值) -- 不考虑Server异常的情况
        foreach (PlayerLevelData  serverInfo in _serverInfoList)
        {
            bool isHadInServerList = false;
            foreach (PlayerLevelData localInfo in localInfoList)
            {
                // Ids are compared as integers, so "007" and "7" match. A non-numeric id throws
                // FormatException.
                if (int.Parse(serverInfo.id) == int.Parse(localInfo.id))
                {
                    isHadInServerList = true;
                    // Example: server 500 against local 300 adopts 500 locally, recomputes the
                    // stars, and marks the level visible, passed and unlocked.
                    if (serverInfo.highScore > localInfo.highScore)		//Server数据大于Local数据
                    {
                        localInfo.highScore = serverInfo.highScore;		//Local发生更改，需要判断Id值和key是否能更新
                        LevelInfoData levelInfoData = ConfigContext.Instance.GetLevelInfoByID(localInfo.id);
                        // Server entries carry only id and score, so the stars are recomputed from
                        // the level's starStage thresholds rather than taken from the server.
                        localInfo.star = TileGameManager.Instance.GetStarCount(localInfo.highScore, levelInfoData.starStage);
                        localInfo.visiable = true;
                        localInfo.passed = true;
                        localInfo.locked = false;

                        ConfigContext.Instance.SavePlayerInfo(localInfo);
                    }
                    else if (serverInfo.highScore < localInfo.highScore)	//Server数据小于Local数据
                    {
                        // Server behind local: the local score and stars are sent through the
                        // normal queued level request.
                        Dictionary<string, string> param = new Dictionary<string, string>();
                        param.Add("level", localInfo.id);
                        param.Add("star", localInfo.star.ToString());
                        param.Add("score", localInfo.highScore.ToString());
                        param.Add("score_sum", String.Empty);
                        param.Add("tools", String.Empty);
                        SentLevelInfoRequest(param);
                    }
                }
            }
            // A server level with no local played record is saved locally as passed, with stars
            // derived from its score.
            if (!isHadInServerList)
            {
                LevelInfoData levelInfoData = ConfigContext.Instance.GetLevelInfoByID(serverInfo.id);
                serverInfo.star = TileGameManager.Instance.GetStarCount(serverInfo.highScore, levelInfoData.starStage);
                serverInfo.visiable = true;
                serverInfo.passed = true;
                serverInfo.locked = false;
                ConfigContext.Instance.SavePlayerInfo(serverInfo);
            }
        }

        //特别标准(Local有但Server没有的数据，只影响数据增加)
        foreach (PlayerLevelData localInfo in localInfoList)
        {
            // Second pass: local played levels the server lacks are uploaded. For example, server
            // [003] and local [003, 004] upload 004.
            bool isHadInServerList = false;
            foreach (PlayerLevelData serverInfo in _serverInfoList)
            {
                if (int.Parse(serverInfo.id) == int.Parse(localInfo.id))
                {
                    isHadInServerList = true;
                }
            }
            if (!isHadInServerList)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("level", localInfo.id);
                param.Add("star", localInfo.star.ToString());
                param.Add("score", localInfo.highScore.ToString());
                param.Add("score_sum", String.Empty);
                param.Add("tools", String.Empty);
                SentLevelInfoRequest(param);
            }
        }
        // Rebuilt from the config list instead of reusing localInfoList, so it reflects that list
        // after the merge above.
        List<PlayerLevelData> newLocalInfoList = new List<PlayerLevelData>();
        foreach (PlayerLevelData localInfo in ConfigContext.Instance.gameLevelData.playerLevelDataList)
        {
            if (localInfo.highScore > 0)
            {
                newLocalInfoList.Add(localInfo);
            }
        }
        SetLevelIdOfGame(newLocalInfoList);
    }

    /// <summary>
    /// Derives the current, last-passed and newest level ids from the last played entry in list
    /// order, and writes each id to the save and to gameLevelData.
    /// </summary>
    private void SetLevelIdOfGame(List<PlayerLevelData> currentInfoList)
    {
        string lastID = "001";
        // No played levels resets all three ids to "001".
        if (currentInfoList == null || currentInfoList.Count <= 0)
        {
            EasySaveManager.SaveString(lastID, Account, FileEnum.PlayerInfo.ToString(), "CurPlayID");
            ConfigContext.Instance.gameLevelData.curPlayID = "001";
            EasySaveManager.SaveString(lastID, Account, FileEnum.PlayerInfo.ToString(), "OldPassedID");
            ConfigContext.Instance.gameLevelData.oldPassedID = "001";
            EasySaveManager.SaveString(lastID, Account, FileEnum.PlayerInfo.ToString(), "NewID");
            ConfigContext.Instance.gameLevelData.newID = "001";
        }
        else
        {
            // Uses the last element, so the result depends on the config list's order, not on the
            // highest id.
            lastID = currentInfoList[currentInfoList.Count - 1].id;
            string nextID = ConfigContext.Instance.GetNextIDByID(lastID);

            EasySaveManager.SaveString(lastID, Account, FileEnum.PlayerInfo.ToString(), "CurPlayID");
            ConfigContext.Instance.gameLevelData.curPlayID = lastID;
            // An empty next id means lastID has no following level. Both the passed and the new id
            // stay on it.
            if (nextID == string.Empty)
            {
                ConfigContext.Instance.gameLevelData.oldPassedID = lastID;
                EasySaveManager.SaveString(lastID, Account, FileEnum.PlayerInfo.ToString(), "OldPassedID");
                ConfigContext.Instance.gameLevelData.newID = lastID;
                EasySaveManager.SaveString(lastID, Account, FileEnum.PlayerInfo.ToString(), "NewID");
            }
            else
            {
                int value = ConfigContext.Instance.GetOpenValueByID(nextID);
                // Next level already open: it becomes both the passed and the new id, and its
                // record is unlocked and made visible. Example: last "012", next "013" open gives
                // CurPlayID "012" and OldPassedID and NewID "013".
                if (value == 1)
                {
                    ConfigContext.Instance.gameLevelData.oldPassedID = nextID;
                    EasySaveManager.SaveString(nextID, Account, FileEnum.PlayerInfo.ToString(), "OldPassedID");
                    ConfigContext.Instance.gameLevelData.newID = nextID;
                    EasySaveManager.SaveString(nextID, Account, FileEnum.PlayerInfo.ToString(), "NewID");

                    PlayerLevelData playerLevelData = ConfigContext.Instance.GetPlayerInfoByID(nextID);
                    playerLevelData.locked = false;
                    playerLevelData.visiable = true;
                    ConfigContext.Instance.SavePlayerInfo(playerLevelData);
                }
                else
                {
                    ConfigContext.Instance.gameLevelData.oldPassedID = lastID;
                    EasySaveManager.SaveString(lastID, Account, FileEnum.PlayerInfo.ToString(), "OldPassedID");
                    // The next level, as a win saves it, so that opening its area's cloud unlocks it.
                    ConfigContext.Instance.gameLevelData.newID = nextID;
                    EasySaveManager.SaveString(nextID, Account, FileEnum.PlayerInfo.ToString(), "NewID");
                }
            }
        }
    }

    /// <summary>
    /// Resends every saved delete-user request. Entries whose parsed dictionary is empty are
    /// skipped.
    /// </summary>
    private void UploadLastDeleteUserRequest()
    {
        if (EasySaveManager.IsCommonInfoExist(FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString()))
        {
            List<string> lastDelInfoList = new List<string>();
            lastDelInfoList = EasySaveManager.LoadCommonStringList(FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString());
            if (lastDelInfoList != null && lastDelInfoList.Count > 0)
            {
                foreach (string s in lastDelInfoList)
                {
                    Dictionary<string, string> param = ConvertTool.ConvertStringToDic(s);
                    if (param.Count > 0)
                    {
                        SentLastDeleteUserRequest(param);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replays every saved queue in a fixed order: coins, recharge, level info, purchases, area
    /// locks, energy, energy time, then the single tools entry. Each replay removes its entry only
    /// on a successful response, so entries survive failed attempts.
    /// </summary>
    private void UploadLastRequest()
    {

        if (EasySaveManager.IsCommonInfoExist(FileEnum.AddCoinsRequest.ToString(), FileEnum.AddCoinsRequest.ToString()))
        {
            List<string> lastInfoList = new List<string>();
            lastInfoList = EasySaveManager.LoadCommonStringList(FileEnum.AddCoinsRequest.ToString(), FileEnum.AddCoinsRequest.ToString());
            if (lastInfoList != null && lastInfoList.Count > 0)
            {
                foreach (string s in lastInfoList)
                {
                    Dictionary<string, string> param = ConvertTool.ConvertStringToDic(s);
                    if (param.Count > 0)
                    {
                        SentLastAddCoinsRequest(param);
                    }
                }
            }
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.ReChargeRequest.ToString(), FileEnum.ReChargeRequest.ToString()))
        {
            List<string> lastInfoList = new List<string>();
            lastInfoList = EasySaveManager.LoadCommonStringList(FileEnum.ReChargeRequest.ToString(), FileEnum.ReChargeRequest.ToString());
            if (lastInfoList != null && lastInfoList.Count > 0)
            {
                foreach (string s in lastInfoList)
                {
                    Dictionary<string, string> param = ConvertTool.ConvertStringToDic(s);
                    if (param.Count > 0)
                    {
                        SentLastRechargeRequest(param);
                    }
                }
            }
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.LevelInfoRequest.ToString(), FileEnum.LevelInfoRequest.ToString()))
        {
            List<string> lastInfoList = new List<string>();
            lastInfoList = EasySaveManager.LoadCommonStringList(FileEnum.LevelInfoRequest.ToString(), FileEnum.LevelInfoRequest.ToString());
            if (lastInfoList != null && lastInfoList.Count > 0)
            {
                foreach (string s in lastInfoList)
                {
                    Dictionary<string, string> param = ConvertTool.ConvertStringToDic(s);
                    if (param.Count > 0)
                    {
                        SentLastLevelInfoRequest(param);
                    }
                }
            }
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.ConsumptionRequest.ToString(), FileEnum.ConsumptionRequest.ToString()))
        {
            List<string> lastInfoList = new List<string>();
            lastInfoList = EasySaveManager.LoadCommonStringList(FileEnum.ConsumptionRequest.ToString(), FileEnum.ConsumptionRequest.ToString());
            if (lastInfoList != null && lastInfoList.Count > 0)
            {
                foreach (string s in lastInfoList)
                {
                    Dictionary<string, string> param = ConvertTool.ConvertStringToDic(s);
                    if (param.Count > 0)
                    {
                        SentLastConsumptionRequest(param);
                    }
                }
            }
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.AreaLockRequest.ToString(), FileEnum.AreaLockRequest.ToString()))
        {
            List<string> lastInfoList = new List<string>();
            lastInfoList = EasySaveManager.LoadCommonStringList(FileEnum.AreaLockRequest.ToString(), FileEnum.AreaLockRequest.ToString());
            if (lastInfoList != null && lastInfoList.Count > 0)
            {
                foreach (string s in lastInfoList)
                {
                    Dictionary<string, string> param = ConvertTool.ConvertStringToDic(s);
                    if (param.Count > 0)
                    {
                        SentLastAreaLockRRequest(param);
                    }
                }
            }
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.EnergyRequest.ToString(), FileEnum.EnergyRequest.ToString()))
        {
            List<string> lastInfoList = new List<string>();
            lastInfoList = EasySaveManager.LoadCommonStringList(FileEnum.EnergyRequest.ToString(), FileEnum.EnergyRequest.ToString());
            if (lastInfoList != null && lastInfoList.Count > 0)
            {
                foreach (string s in lastInfoList)
                {
                    Dictionary<string, string> param = ConvertTool.ConvertStringToDic(s);
                    if (param.Count > 0)
                    {
                        SentLastEnergyRequest(param);
                    }
                }
            }
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.EnergyTimeRequest.ToString(), FileEnum.EnergyTimeRequest.ToString()))
        {
            List<string> lastInfoList = new List<string>();
            lastInfoList = EasySaveManager.LoadCommonStringList(FileEnum.EnergyTimeRequest.ToString(), FileEnum.EnergyTimeRequest.ToString());
            if (lastInfoList != null && lastInfoList.Count > 0)
            {
                foreach (string s in lastInfoList)
                {
                    Dictionary<string, string> param = ConvertTool.ConvertStringToDic(s);
                    if (param.Count > 0)
                    {
                        SentLastEnergyTimeRequest(param);
                    }
                }
            }
        }

        // The tools entry is a single string, not a list. An empty string means nothing is
        // pending.
        if (EasySaveManager.IsCommonInfoExist(FileEnum.ToolsRequest.ToString(), FileEnum.ToolsRequest.ToString()))
        {
            string lastInfo = EasySaveManager.LoadCommonString(FileEnum.ToolsRequest.ToString(), FileEnum.ToolsRequest.ToString());
            if (lastInfo != String.Empty)
            {
                Dictionary<string, string> param = ConvertTool.ConvertStringToDic(lastInfo);
                if (param.Count > 0)
                {
                    SentLastToolsRequest(param);
                }
            }
        }

        // Posted as soon as the replays are sent, not when their responses arrive.
        NotifyUtil.SendNotifyToUI(UIMessageEnum.OnLastInfoUpdated);
    }

    /// <summary>
    /// Empties every saved queue that exists and sets the tools entry to empty. Start calls it on a
    /// fresh install, before the delete request.
    /// </summary>
    private void ResetLastRequest()
    {
        if (EasySaveManager.IsCommonInfoExist(FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString()))
        {
            EasySaveManager.SaveCommonStringList(new List<string>(), FileEnum.DeleteUserRequest.ToString(), FileEnum.DeleteUserRequest.ToString());
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.ReChargeRequest.ToString(), FileEnum.ReChargeRequest.ToString()))
        {
            EasySaveManager.SaveCommonStringList(new List<string>(), FileEnum.ReChargeRequest.ToString(), FileEnum.ReChargeRequest.ToString());
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.LevelInfoRequest.ToString(), FileEnum.LevelInfoRequest.ToString()))
        {
            EasySaveManager.SaveCommonStringList(new List<string>(), FileEnum.LevelInfoRequest.ToString(), FileEnum.LevelInfoRequest.ToString());
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.ConsumptionRequest.ToString(), FileEnum.ConsumptionRequest.ToString()))
        {
            EasySaveManager.SaveCommonStringList(new List<string>(), FileEnum.ConsumptionRequest.ToString(), FileEnum.ConsumptionRequest.ToString());
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.AreaLockRequest.ToString(), FileEnum.AreaLockRequest.ToString()))
        {
            EasySaveManager.SaveCommonStringList(new List<string>(), FileEnum.AreaLockRequest.ToString(), FileEnum.AreaLockRequest.ToString());
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.EnergyRequest.ToString(), FileEnum.EnergyRequest.ToString()))
        {
            EasySaveManager.SaveCommonStringList(new List<string>(), FileEnum.EnergyRequest.ToString(), FileEnum.EnergyRequest.ToString());
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.EnergyTimeRequest.ToString(), FileEnum.EnergyTimeRequest.ToString()))
        {
            EasySaveManager.SaveCommonStringList(new List<string>(), FileEnum.EnergyTimeRequest.ToString(), FileEnum.EnergyTimeRequest.ToString());
        }

        if (EasySaveManager.IsCommonInfoExist(FileEnum.ToolsRequest.ToString(), FileEnum.ToolsRequest.ToString()))
        {
            EasySaveManager.SaveCommonString(String.Empty, FileEnum.ToolsRequest.ToString(), FileEnum.ToolsRequest.ToString());
        }
    }


    /// <summary>
    /// Copies each login field only when its key is present and non-null. Absent fields keep the
    /// UserData defaults.
    /// </summary>
    private UserData PlayerInfoFromServer(Dictionary<string, object> _dataDic)
    {
        UserData m_playerInfo = new UserData();

        if (_dataDic.ContainsKey("user_id") && _dataDic["user_id"] != null)
        {
            m_playerInfo.user_id = _dataDic["user_id"].ToString();
        }
        if (_dataDic.ContainsKey("nickname") && _dataDic["nickname"] != null)
        {
            m_playerInfo.nickname = (_dataDic["nickname"].ToString());
        }
        if (_dataDic.ContainsKey("pid") && _dataDic["pid"] != null)
        {
            m_playerInfo.pid = (_dataDic["pid"].ToString());
        }
        if (_dataDic.ContainsKey("uuid") && _dataDic["uuid"] != null)
        {
            m_playerInfo.uuid = (_dataDic["uuid"].ToString());
        }
        if (_dataDic.ContainsKey("openid") && _dataDic["openid"] != null)
        {
            m_playerInfo.openid = (_dataDic["openid"].ToString());
        }
        if (_dataDic.ContainsKey("area") && _dataDic["area"] != null)
        {
            m_playerInfo.area = (_dataDic["area"].ToString());
        }
        // Numeric fields use int.Parse on the text form, so a value like 12.5 or an empty string
        // throws FormatException.
        if (_dataDic.ContainsKey("score") && _dataDic["score"] != null)
        {
            m_playerInfo.score = int.Parse(_dataDic["score"].ToString());
        }
        if (_dataDic.ContainsKey("money") && _dataDic["money"] != null)
        {
            m_playerInfo.money = int.Parse(_dataDic["money"].ToString());
        }
        if (_dataDic.ContainsKey("energy") && _dataDic["energy"] != null)
        {
            m_playerInfo.energy = int.Parse(_dataDic["energy"].ToString());
        }
        if (_dataDic.ContainsKey("energy_time") && _dataDic["energy_time"] != null)
        {
            m_playerInfo.energy_time = int.Parse(_dataDic["energy_time"].ToString());
        }
        if (_dataDic.ContainsKey("area_lock") && _dataDic["area_lock"] != null)
        {
            m_playerInfo.area_lock = (_dataDic["area_lock"].ToString());
        }
        if (_dataDic.ContainsKey("created") && _dataDic["created"] != null)
        {
            m_playerInfo.created = (_dataDic["created"].ToString());
        }
        if (_dataDic.ContainsKey("updated") && _dataDic["updated"] != null)
        {
            m_playerInfo.updated = (_dataDic["updated"].ToString());
        }
        if (_dataDic.ContainsKey("tools") && _dataDic["tools"] != null)
        {
            m_playerInfo.tools = (_dataDic["tools"].ToString());
        }
        if (_dataDic.ContainsKey("packs") && _dataDic["packs"] != null)
        {
            m_playerInfo.packs = (_dataDic["packs"].ToString());
        }
        // Only the text 1 marks a new user. Values such as true or 2 read as false.
        if (_dataDic.ContainsKey("new_user") && _dataDic["new_user"] != null)
        {
            m_playerInfo.new_user = _dataDic["new_user"].ToString() == "1" ? true : false;
        }

        return m_playerInfo;
    }

    private List<PlayerLevelData> PlayerLevelDataFromServer(Dictionary<string, object> _dataDic)
    {
        List<PlayerLevelData> playerLevelDataList = new List<PlayerLevelData>();

        // The levels key must exist and hold an array. Otherwise the foreach throws on a null
        // levelsArr.
        var levelsArr = _dataDic["levels"] as object[];

        foreach (object obj in levelsArr)
        {
            Dictionary<string, object> tempDic = obj as Dictionary<string, object>;

            PlayerLevelData playerLevelData = new PlayerLevelData();

            string id = tempDic["level"].ToString();
            // Level 0 is skipped, and shorter ids are left-padded to three digits: "7" becomes
            // "007", "12" becomes "012", and "123" stays.
            if (id != "0")
            {
                if (id.Length < 2)
                {
                    id = "00" + id;
                }
                else if (id.Length < 3)
                {
                    id = "0" + id;
                }
                playerLevelData.id = id;
                playerLevelData.highScore = int.Parse(tempDic["score"].ToString());
                playerLevelDataList.Add(playerLevelData);
            }
        }

        return playerLevelDataList;
    }

    /// <summary>
    /// Reads the reward block of a login response into Today_n, Reward_n and GiftInfoList, then
    /// sets gettedGiftConfig. The reward, today_n, reward_n and pack keys are required, or an
    /// indexer throws.
    /// </summary>
    private void GetDailyGiftInfo(Dictionary<string, object> _dataDic)
    {
        var rewardDic = _dataDic["reward"] as Dictionary<string, object>;
        this._today_n = int.Parse(rewardDic["today_n"].ToString());
        this._reward_n = int.Parse(rewardDic["reward_n"].ToString());

        var giftPackDic = rewardDic["pack"] as Dictionary<string, object>;
        // The list is cleared before refilling, so it never keeps entries from an earlier login.
        _giftInfoList.Clear();
        foreach (var giftPackKvp in giftPackDic)
        {
            var tempGiftPackDic = giftPackKvp.Value as Dictionary<string, object>;
            GiftInfoData giftInfoData = new GiftInfoData();
            // The day number is the single character at index 1 of the key. A key such as d3 gives
            // 3, while d12 gives 1.
            giftInfoData.day = int.Parse(giftPackKvp.Key.Substring(1, 1));
            giftInfoData.login = int.Parse(tempGiftPackDic["login"].ToString());
            giftInfoData.status = int.Parse(tempGiftPackDic["status"].ToString());
            // Days whose pack is null are not added, so GiftInfoList can hold fewer days than the
            // server sent.
            if (tempGiftPackDic["pack"] != null)
            {
                Dictionary<string, object> tempGiftDetailDic = tempGiftPackDic["pack"] as Dictionary<string, object>;
                foreach (var giftDetailKvp in tempGiftDetailDic)
                {
                    GiftData giftData = new GiftData();
                    giftData.giftID = int.Parse(giftDetailKvp.Key);
                    giftData.giftCount = int.Parse(giftDetailKvp.Value.ToString());
                    giftInfoData.giftData.Add(giftData);
                }
                _giftInfoList.Add(giftInfoData);
            }
        }
        this.gettedGiftConfig = true;
    }

    /// <summary>
    /// Builds the signed GET URL. Adds a t timestamp to _dic, sorts the keys, appends key=value
    /// pairs in that order, and hashes the values concatenated in the same order plus md5_key into
    /// sig. Example: pid 1, t 1700 and uuid abc give ?pid=1&amp;t=1700&amp;uuid=abc&amp;sig=hash of
    /// "11700abc" plus the key.
    /// </summary>
    string ConvertDataToUrl(Dictionary<string, string> _dic, string _interUrl)
    {
        // Adds t to the caller's dictionary. A dictionary that already holds t makes Add throw
        // ArgumentException.
        int timestamp = (int)Math.Truncate(DateUtil.GetTimeStamp());
        _dic.Add("t", timestamp.ToString());

        List<string> list = new List<string>();

        foreach (KeyValuePair<string, string> kvp in _dic)
        {
            list.Add(kvp.Key);
        }
        // Sorting makes the signed string independent of insertion order. The server must sort the
        // same way to recompute the same hash.
        list.Sort();

        string temp = "";
        string url = baseUrl + _interUrl + "?";

        foreach (string s in list)
        {
            // The signature uses the raw values, while the URL carries their escaped form.
            temp += _dic[s];
            url += s + "=" + Uri.EscapeDataString(_dic[s]) + "&";
        }
        temp += md5_key;

        string sig = Md5Tool.CalculateMD5Hash(temp);
        url += "sig=" + sig;

        return url;
    }

    /// <summary>
    /// Drops the one saved request that this request sent, kept in its Tag, from the list of that kind.
    /// </summary>
    private void RemoveSavedRequest(FileEnum file, HTTPRequest request)
    {
        if (EasySaveManager.IsCommonInfoExist(file.ToString(), file.ToString()))
        {
            List<string> tempList = EasySaveManager.LoadCommonStringList(file.ToString(), file.ToString());
            // List.Remove drops only the first equal string. Duplicate queued entries therefore
            // leave one copy behind, and a Tag that is not a string removes nothing.
            tempList.Remove(request.Tag as string);
            EasySaveManager.SaveCommonStringList(tempList, file.ToString(), file.ToString());
        }
    }
    #endregion

    #region TestFunction

    /// <summary>
    /// Resets the current account's local player to starting values. Does nothing while Account is
    /// empty.
    /// </summary>
    public void InitPlayerInfo()
    {
        if(this.Account == String.Empty)
        {
            return;
        }
        ConfigContext.Instance.CreateNewPlayerInfo(Account);
        // Writes fixed starting items, coins and energy over whatever CreateNewPlayerInfo stored.
        EasySaveManager.SaveString("1_1,2_1,3_1,4_1,5_1,6_1,7_1,8_1,9_1,12_1", Account, FileEnum.PlayerInfo.ToString(), "Item");
        EasySaveManager.SaveInt(88, Account, FileEnum.PlayerInfo.ToString(), "Coin");
        EasySaveManager.SaveInt(29, Account, FileEnum.PlayerInfo.ToString(), "Energy");
        // LastTime gets the current timestamp, truncated to seconds like the t parameter.
        int timestamp = (int)Math.Truncate(DateUtil.GetTimeStamp());
        EasySaveManager.SaveInt(timestamp, Account, FileEnum.PlayerInfo.ToString(), "LastTime");
    }
    #endregion 

    /// <summary>
    /// Detaches both interstitial handlers first, so each subscription serves exactly one load
    /// result.
    /// </summary>
    private void OnReceiveAdInterstitial(string location)
    {
        ChartboostAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
        ChartboostAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
        adEnabled = true;

        // On the StartGame scene the ad is shown at once and adEnabled is cleared. In other scenes
        // it stays true, marking a loaded ad.
        if (Application.loadedLevelName == "StartGame")
        {
            ChartboostAd.Instance().ShowInterstitialAd();
            adEnabled = false;
        }
    }
    
    /// <summary>
    /// On a load failure both handlers are removed and adEnabled is left unchanged.
    /// </summary>
    private void OnFailedToReceiveAdInterstitial(string location, string err)
    {
        ChartboostAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
        ChartboostAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
    }
}
