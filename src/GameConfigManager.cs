/*
 * Holds the game's runtime configuration as a scene singleton that survives scene loads, keeping a
 * GameConfigData object and a set of mirrored private fields in step. InitGameConfigManager picks
 * a source: a server request through ConnectionCenter when both the argument and onlineMode are
 * true, otherwise local data from ConfigDataCenter, and an empty server reply falls back to local
 * data. Either path ends in UpdateCurrentProperties, which copies every value out of configData
 * through the property setters and then fires OnGameConfigManagerInitComplete. Each setter writes
 * its value back into configData, so configData must be non-null before any setter runs; Awake
 * ensures this for the surviving instance.
 */
using UnityEngine;
using System;

public class GameConfigManager : MonoBehaviour
{
    [SerializeField]
    private GameConfigEnum _currentConfigName;

    [SerializeField]
    private PlatformBase _currentPlatform;

    [SerializeField]
    private PlatformNameEnum _socialPlatform;

    /// <summary>
    /// Replaced in Awake and on every config load; the property setters mirror their values into
    /// whatever object this holds at the time.
    /// </summary>
    [SerializeField]
    private GameConfigData _configData;

    [SerializeField]
    private DeviceEnum _currentDevice;

    [SerializeField]
    private StoreEnum _currentStore;

    [SerializeField]
    private AdvertisementEnum _currentInterstitial;

    [SerializeField]
    private AdvertisementEnum _currentBanner;

    [SerializeField]
    private AdvertisementEnum _currentOfferwall;

    [SerializeField]
    private RateMeEnum _currentRateMe;

    [SerializeField]
    private NotifyEnum _currentNotify;

    [SerializeField]
    private bool _toggleInterstitial;

    [SerializeField]
    private bool _toggleBanner;

    [SerializeField]
    private bool _toggleRateMe;

    [SerializeField]
    private bool _toggleNotify;

    [SerializeField]
    private bool _toggleOfferWall;

    [SerializeField]
    private bool _isConfigDirty;

    [SerializeField]
    private string _interstitialKey;

    [SerializeField]
    private string _interstitialSecret;

    [SerializeField]
    private string _bannerKey;

    [SerializeField]
    private string _bannerSecret;

    [SerializeField]
    private string _offerWallKey;

    [SerializeField]
    private string _offerWallSecret;

    public bool developmentMode;

    public bool gameVirginRun;

    public bool onlineMode;

    public string userId = string.Empty;

    public string filePath = string.Empty;

    /// <summary>
    /// Raised from OnApplicationPause with Unity's pause flag unchanged, so subscribers get true
    /// when the app is pausing and false when it resumes.
    /// </summary>
    public event Action<bool> OnAppBecomeActive;
    /// <summary>
    /// A plain delegate field rather than an event, so any caller can replace it outright; invoked
    /// at the end of UpdateCurrentProperties after each config load, local or remote.
    /// </summary>
    public Action OnGameConfigManagerInitComplete;

    public AdvertisementBase chartboost;

    public bool chartboostInited;

    public AdvertisementBase tapForTap;

    public bool adMobInited;

    public bool tapJoyInited;

    public bool tap4TapInited;

    /// <summary>
    /// Set by the first instance to run Awake; Instance returns null before that.
    /// </summary>
    private static GameConfigManager _instance;

    public GameConfigManager()
    {
       
    }
    

    public GameConfigEnum currentConfigName {
        get
        {
            return _currentConfigName;
        }
        set 
        {
            _currentConfigName = value;
        }
    }

    public PlatformBase currentPlatform
    {
        get
        {
            return _currentPlatform;
        }
        set
        {
            _currentPlatform = value;
        }
    }

    public PlatformNameEnum socialPlatform
    {
        get
        {
            return _socialPlatform;
        }
        set
        {
            _socialPlatform = value;
        }
    }
    
    public GameConfigData configData
    {
        get
        {
            return _configData;
        }
        set
        {
            _configData = value;
        }
    }

    public DeviceEnum currentDevice
    {
        get
        {
            return _currentDevice;
        }
        set
        {
            _currentDevice = value;
            // Throws a NullReferenceException when configData is null, for example before Awake
            // has run; the same holds for every mirroring setter below.
            configData.deviceEnum = _currentDevice;
        }
    }

    public StoreEnum currentStore
    {
        get
        {
            return _currentStore;
        }
        set
        {
            _currentStore = value;
            configData.storeType = _currentStore;

        }
    }

    public AdvertisementEnum currentInterstitial
    {
        get
        {
            return _currentInterstitial;
        }
        set
        {
            _currentInterstitial = value;
            configData.InterstitialType = _currentInterstitial;
        }
    }

    public AdvertisementEnum currentBanner
    {
        get
        {
            return _currentBanner;
        }
        set
        {
            _currentBanner = value;
            configData.bannerType = _currentBanner;

        }
    }

    public AdvertisementEnum currentOfferwall
    {
        get
        {
            return _currentOfferwall;
        }
        set
        {
            _currentOfferwall = value;
            configData.offerWallType = _currentOfferwall;
        }
    }

    public RateMeEnum currentRateMe
    {
        get
        {
            return _currentRateMe;
        }
        set
        {
            _currentRateMe = value;
            configData.rateMeType = _currentRateMe;
        }
    }

    public NotifyEnum currentNotify
    {
        get
        {
            return _currentNotify;
        }
        set
        {
            _currentNotify = value;
            configData.notifyType = _currentNotify;
        }
    }

    public bool toggleInterstitial
    {
        get
        {
            return _toggleInterstitial;
        }
        set
        {
            _toggleInterstitial = value;
            configData.toggleInterstitial = _toggleInterstitial;
        }
    }

    public bool toggleBanner
    {
        get
        {
            return _toggleBanner;
        }
        set
        {
            _toggleBanner = value;
            configData.toggleBanner = _toggleBanner;
        }
    }

    public bool toggleRateMe
    {
        get
        {
            return _toggleRateMe;
        }
        set
        {
            _toggleRateMe = value;
            configData.toggleRateMe = _toggleRateMe;
        }
    }

    public bool toggleNotify
    {
        get
        {
            return _toggleNotify;
        }
        set
        {
            _toggleNotify = value;
            configData.toggleNotify = _toggleNotify;
        }
    }
    public bool toggleOfferwall
    {
        get
        {
            return _toggleOfferWall;
        }
        set
        {
            _toggleOfferWall = value;
            configData.toggleOfferWall = _toggleOfferWall;
        }
    }

    /// <summary>
    /// Unlike the other setters, this one writes nothing into configData.
    /// </summary>
    public bool isConfigDirty
    {
        get
        {
            return _isConfigDirty;
        }
        set
        {
            _isConfigDirty = value;
        }
    }

    public string interstitialKey
    {
        get
        {
            return _interstitialKey;
        }
        set
        {
            _interstitialKey = value;
            configData.interstitialKey = _interstitialKey;
        }
    }

    public string interstitialSecret
    {
        get {
            return _interstitialSecret;
        }
        set {
            _interstitialSecret = value;
            configData.interstitialSecret = _interstitialSecret;
        }
    } 

    public string bannerKey
    {
        get {
            return _bannerKey;
        }
        set {
            _bannerKey = value;
            configData.bannerKey = _bannerKey;
        }
    }

    public string bannerSecret
    {
        get {
            return _bannerSecret ;
        }
        set {
            _bannerSecret = value;
            configData.bannerSecret = _bannerSecret;
        }
    }

    public string offerWallKey
    {
        get {
            return _offerWallKey;
        }
        set {
            _offerWallKey = value;
            configData.offerWallKey = _offerWallKey;
        }
    }

    public string offerWallSecret
    {
        get {
            return _offerWallSecret;
        }
        set {
            _offerWallSecret = value;
            configData.offerWallSecret = _offerWallSecret;
        }
    }

    public static GameConfigManager Instance
    {
        get 
        {
            return _instance;
        }
    }

    /// <summary>
    /// Keeps the first instance and destroys any later one's game object; the early return stops a
    /// duplicate from replacing configData or filePath before it is destroyed.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
            return;
        }

        filePath = "/Resources/GameConfig/";
        // A fresh, default GameConfigData, so the mirroring setters have a target before any load
        // runs; a later load replaces it.
        _configData = new GameConfigData();
        // Keeps this object alive across scene loads so Instance stays valid.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Pressing the 1 key in any frame asks ConfigDataCenter to build player data from its
    /// template.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            ConfigDataCenter.GetInstance().CreatePlayerDataFromTemplate();
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (OnAppBecomeActive != null)
        {
            OnAppBecomeActive(pause);
        }
    }

    /// <summary>
    /// Both flags must be true for the remote path; for example InitGameConfigManager(true) with
    /// onlineMode false still loads local data.
    /// </summary>
    public void InitGameConfigManager(bool online)
    {
        if (online && onlineMode)
        {
            SetGameConfigByRemoteData();
        }
        else
        {
            SetGameConfigByLocalData();
        }
    }

    /// <summary>
    /// Subscribes before sending so the reply reaches OnGameConfigRemoteInfoArrived, which
    /// unsubscribes itself on the first reply.
    /// </summary>
    public void SetGameConfigByRemoteData()
    {
        ConnectionCenter.GetInstance().OnRequestDataArrived += OnGameConfigRemoteInfoArrived;
        ConnectionCenter.GetInstance().ServerAPIRequest("/index.php/api/config");

    }

    private void OnGameConfigRemoteInfoArrived(string data)
    {
        // Unsubscribing first means only the first reply is handled, and a later
        // InitGameConfigManager call does not stack a second handler.
        ConnectionCenter.GetInstance().OnRequestDataArrived -= OnGameConfigRemoteInfoArrived;
        // A null reply is not equal to string.Empty, so it takes this branch rather than the local
        // fallback.
        if (data != string.Empty)
        {
            Debug.Log(data);
            // Replacing configData through the property keeps later setters pointed at the parsed
            // object.
            configData = ConfigDataCenter.GetInstance().GetConfigDataByRemoteInfo(data);
            UpdateCurrentProperties();
        }
        else
        {
            // An empty reply falls back to local data, which still ends in UpdateCurrentProperties
            // and the init-complete callback.
            SetGameConfigByLocalData();
        }
    }


    public void SetGameConfigByLocalData()
    {
        
        // Replaces configData before UpdateCurrentProperties reads from it; swapping these two
        // lines would copy the old values.
        configData = ConfigDataCenter.GetInstance().GetCurrentLocalGameConfigData();
        UpdateCurrentProperties();
      
    }

    public void SaveCurrentConfigData()
    {

    }

    /// <summary>
    /// Reads each value from _configData and assigns it through its property, which stores the
    /// private field and writes the same value back into configData; the round trip leaves
    /// configData unchanged but brings every mirrored field in line with it.
    /// </summary>
    public void UpdateCurrentProperties()
    {
        toggleInterstitial = _configData.toggleInterstitial;
        toggleBanner = _configData.toggleBanner;
        toggleOfferwall = _configData.toggleOfferWall;
        toggleRateMe = _configData.toggleRateMe;
        toggleNotify = _configData.toggleNotify;
        currentStore = _configData.storeType;
        currentDevice = _configData.deviceEnum;
        currentInterstitial = _configData.InterstitialType;
        currentBanner = _configData.bannerType;
        currentOfferwall = _configData.offerWallType;
        currentRateMe = _configData.rateMeType;
        currentNotify = _configData.notifyType;
        interstitialKey = _configData.interstitialKey;
        interstitialSecret = _configData.interstitialSecret;
        bannerKey = _configData.bannerKey;
        bannerSecret = _configData.bannerSecret;
        offerWallKey = _configData.offerWallKey;
        offerWallSecret = _configData.offerWallSecret;
        // Runs after all fields are copied, so listeners see the finished configuration; skipped
        // when no one has assigned the delegate.
        if (OnGameConfigManagerInitComplete != null )
        {
            OnGameConfigManagerInitComplete();
        }
    }
    
}
