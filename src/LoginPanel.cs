/*
 * Handles the start screen's guest button. With server connection enabled, a click sends a login
 * request with an empty openid and nickname and swaps the button for a loading label. Otherwise it
 * logs in locally under the device UUID, loading saved player info or creating it, and then loads
 * the energy and backpack and opens the UITest scene. The button starts disabled in Awake and is
 * re-enabled, with a looping pulse, by OnLastInfoUpdated.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginPanel : GameBasePanel
{
    public Transform _startTouristButton;
    public TextMeshProController _loadingLabel;
    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(_startTouristButton.gameObject).onClick += StartTouristHandle;
        // An advertising request is sent as soon as the panel wakes, before any login.
        ConnectionManager.Instance.SentAdvertisingRequest();
        _loadingLabel.enabled = false;
        WidgetEnable(_startTouristButton.transform, false);
    }
    public override void Open(WindowInfo info)
    {
        base.Open(info);    
    }
    protected override void Start()
    {
        base.Start();
        PluginsManager.Instance.LogEventFlurry("Login : " + ConnectionManager.Instance.Uuid);

     
    }
    void StartTouristHandle(GameObject go)
    {
        CurveInfo curveInfo = new CurveInfo();
        // Further clicks are ignored while a connection is in progress. Otherwise the button plays
        // a short press curve and, after the same 0.2 s, is disabled while the loading label
        // appears.
        if (TileGameManager.Instance.isConnectServer)
        {
            if (ConnectionManager.Instance.isConnecting)
            {
                //正在链接
                return;
            }
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
            CancelPlayCurve(_startTouristButton.gameObject);
            curveInfo.tranObj = _startTouristButton;
            curveInfo.curveObj = CurveLibrary.Instance.curve06;
            curveInfo.timeObj = 0.2f;
            PlayCurveByScale(curveInfo);
            ScheduledTaskManager.main.WaitFor(0.2f).Then(() =>
            {
                WidgetEnable(_startTouristButton, false);
                _loadingLabel.enabled = true;
            });
            // Clearing the open ID and login type makes this an anonymous guest login.
            ConnectionManager.Instance.OpenID = string.Empty;
            ConnectionManager.Instance.LoginTypeEnum = LoginTypeEnum.None;
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("openid", string.Empty);
            param.Add("nickname", string.Empty);
            ConnectionManager.Instance.SentLoginRequest(param);

        }
        else {
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
            CancelPlayCurve(_startTouristButton.gameObject);
            // In offline mode the device UUID serves as the account key for every save lookup that
            // follows.
            ConnectionManager.Instance.Account = ConnectionManager.Instance.Uuid;

            if (TileGameManager.Instance.isDeleteDefaultFolder)
            {
                 ConnectionManager.Instance.InitPlayerInfo();
            }

            //每次重启的时候检测
            if (EasySaveManager.IsCommonInfoExist(FileEnum.CommonInfo.ToString(), "NewPassWord")) {
                var isNewPassWord = EasySaveManager.LoadCommonString(FileEnum.CommonInfo.ToString(), "NewPassWord");
                if (isNewPassWord == "1") {
                    ConnectionManager.Instance.InitPlayerInfo();
                    EasySaveManager.SaveCommonString("0", FileEnum.CommonInfo.ToString(), "NewPassWord");
                }
            }

            // A saved CurPlayID for the account means local progress exists and is loaded;
            // otherwise a new player record is created.
            if (EasySaveManager.IsInfoExist(ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "CurPlayID"))
            {
                ConfigContext.Instance.SetPlayerInfo(ConnectionManager.Instance.Account);//从本地录入信息，不是从配置
            }
            else
            {
                ConfigContext.Instance.CreateNewPlayerInfo(ConnectionManager.Instance.Account);
            }
            OnUserLogined();
        }
    }
    void OnLastInfoUpdated()
    {
        WidgetEnable(_startTouristButton, true);
        CurveInfo curveInfo = new CurveInfo();
        curveInfo.tranObj = _startTouristButton;
        curveInfo.timeObj = 1f;
        curveInfo.curveObj = CurveLibrary.Instance.curve02;
        PlayCurveLoop(curveInfo);
    }
    void OnUserLogined()
    {
        // Energy is deserialized before InitNewEnergy, and the backpack is loaded before the scene
        // change, so the next scene starts with restored state.
        GameManager.Instance().EnergySystem.DeserializeEnergy();
        GameManager.Instance().EnergySystem.InitNewEnergy();
        GameManager.Instance().ItemSystem.DeserializeBackpack();
        Loader.LoadScene("UITest");
    }
    void OnConnectFailed()
    {
        // Uses the shared exception transform from the curve library, which is not a field of this
        // panel.
        ExceptionTran exceptionCurveTran = CurveLibrary.Instance.exceptionTran;
        exceptionCurveTran.setExceptionLabel(Language.Get("LoginPanel.Label.NoNetwork"));
        PlayException(exceptionCurveTran.transform);
    }
}
