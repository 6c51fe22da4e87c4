/*
 * Drives a vertically scrolling level map. Awake spawns one button per configured level, and
 * UpdateLevelInfo places the buttons along the PhotoPath curve, rebuilds lock clouds for unopened
 * areas, and positions the camera and the player's marker. EasyTouch drags move the camera
 * directly, and a quick flick sets isDump so Update keeps easing the camera toward targetPos.
 * Background tiles are rebuilt whenever the camera enters a new band. When a new level has been
 * reached, WaitToUpdatePos runs a timed chain: reshow stars, unlock the level, move the player,
 * then optionally open the level info panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackGroundControl : MonoBehaviour
{
    /// <summary>
    /// Pairs a friend id with a level; CreateFriends reads only how many entries the list holds.
    /// </summary>
    public struct FriendPosInfo
    {
        public int friendId;
        public int lastLevel;
    }

    private Transform _self;
    private Transform _levelParent;
    /// <summary>
    /// Built from _levelInfoData in CreateLevels. InitLevelInfo indexes this list, _levelInfoData
    /// and _playerLevelData with the same i, so the two data lists need at least as many entries as
    /// this one.
    /// </summary>
    private List<LevelChoose> _levelList;
    private List<LevelInfoData> _levelInfoData;
    private List<PlayerLevelData> _playerLevelData;
    private Transform _cameraTran;

    private PlayerButton _playerSelf;
    private List<PlayerButton> _friendButtonList = new List<PlayerButton>();
    private PlayerButton[] _playerFriends;

    private List<CloudLock> _cloudsList;
    private Transform _cloudsParent;

    private Transform _bgParent;
    private List<tk2dSprite> _bgGroup;

    /// <summary>
    /// World height of one background tile; CreateBGTexture also uses it as the size of a camera
    /// band.
    /// </summary>
    private float defaultHeight = 15.83f;
    /// <summary>
    /// Band index the current three tiles were built for; starts at 0, while a camera near y 0
    /// computes 1, so the first CreateBGTexture call always builds tiles.
    /// </summary>
    private int currentIndex;

    /// <summary>
    /// SmoothDamp's running velocity, carried between frames in Update.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    private Vector3 targetPos = new Vector3();
    /// <summary>
    /// Scales finger travel into how far targetPos moves, which sets how far a flick glides
    /// afterwards.
    /// </summary>
    private float swipeDelta = 200f;
    /// <summary>
    /// Margin kept between the camera and the first or last level when a swipe ends.
    /// </summary>
    float defaultLength = 6f;
    float reboundTime = 0.5f;
    float dampTime = 0.4f;
    private bool isDump = false;
    /// <summary>
    /// Cap on how far targetPos can move in a single swipe event.
    /// </summary>
    float dumpMax = 20f;

    public Transform friendParent;

	/// <summary>
	/// The lists must exist and the config data must be read before CreateLevels, which sizes the
	/// button list from _levelInfoData. targetPos starts at this object's position; it is replaced
	/// by the camera position on the first tap, swipe start or level click.
	/// </summary>
	void Awake ()
    {
        _self = transform;
	
        _bgGroup = new List<tk2dSprite>();
        _levelList = new List<LevelChoose>();
        _cloudsList = new List<CloudLock>();

        // The child names and the "tk2dCamera" object must exist, or these lookups fail before any
        // level is created.
        _playerSelf = _self.FindChild("PlayerSelf").GetComponent<PlayerButton>();
        _levelParent = _self.FindChild("LevelParent");
        _bgParent = _self.FindChild("BGParent");
        _cloudsParent = _self.FindChild("CloudsParent");
        _cameraTran = GameObject.Find("tk2dCamera").transform;

        targetPos = _self.localPosition;

        _levelInfoData = ConfigContext.Instance.gameLevelData.levelInfoDataList;
        _playerLevelData = ConfigContext.Instance.gameLevelData.playerLevelDataList;

        CreateLevels();
	}

    /// <summary>
    /// Re-enables clicks on level buttons and unlockable clouds, then subscribes the gesture
    /// handlers. Each call adds another subscription, so it has to alternate with OutEasyTouch.
    /// </summary>
    public void InEasyTouch()
    {
        LevelChooseEnable(true);
        CloudLockEnable(true);

        EasyTouch.On_SimpleTap += SimpleTap;
        // Touch down/start/up reuse the swipe handlers, so presses that EasyTouch does not report
        // as swipes still reset _oldV and targetPos.
        EasyTouch.On_TouchDown += OnSwipe;
        EasyTouch.On_TouchStart += OnSwipeStart;
        EasyTouch.On_TouchUp += OnSwipeEnd;

        EasyTouch.On_Swipe += OnSwipe;
        EasyTouch.On_SwipeStart += OnSwipeStart;
        EasyTouch.On_SwipeEnd += OnSwipeEnd;
    }

    /// <summary>
    /// Mirrors InEasyTouch: disables map clicks and removes the same handlers. Called while panels
    /// are open and from OnDisable.
    /// </summary>
    public void OutEasyTouch()
    {
        LevelChooseEnable(false);
        CloudLockEnable(false);

        EasyTouch.On_SimpleTap -= SimpleTap;
        EasyTouch.On_TouchDown -= OnSwipe;
        EasyTouch.On_TouchStart -= OnSwipeStart;
        EasyTouch.On_TouchUp -= OnSwipeEnd;

        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_SwipeStart -= OnSwipeStart;
        EasyTouch.On_SwipeEnd -= OnSwipeEnd;
    }

    /// <summary>
    /// Called when the map is shown, with the panel it returns from. Returning from the listed
    /// panels leaves the map untouched. Otherwise the data is re-read, buttons are repositioned,
    /// clouds are rebuilt, the camera is placed and the background is rebuilt.
    /// </summary>
    public void UpdateLevelInfo(WindowInfo info)
    {
        InEasyTouch();
        UpdateMyPicture();
        if (info.parentPanel != UIPanelEnum.LevelInfoPanel && info.parentPanel != UIPanelEnum.BuyAreaPanel
            && info.parentPanel != UIPanelEnum.ShopPanel && info.parentPanel != UIPanelEnum.BackpackPanel
            && info.parentPanel != UIPanelEnum.SureBuyPanel && info.parentPanel != UIPanelEnum.DailyLandingPanel
            && info.parentPanel != UIPanelEnum.ClearancePanel && info.parentPanel != UIPanelEnum.TipsforBuyCoinPanel
            && info.parentPanel != UIPanelEnum.UpdateVersionPanel)
        {
            _levelInfoData = ConfigContext.Instance.gameLevelData.levelInfoDataList;
            _playerLevelData = ConfigContext.Instance.gameLevelData.playerLevelDataList;

            InitLevelInfo();
            CreateClouds();

            // When a new level differs from the last passed one, the camera focuses the level just
            // played. Otherwise a replayed earlier level keeps focus: curPlayID "005" with
            // oldPassedID "010" gives 6 < 10, so the camera goes to 005; "009" gives 10 < 10
            // false, so it goes to newID. int.Parse requires numeric ids.
            if (ConfigContext.Instance.gameLevelData.oldPassedID != ConfigContext.Instance.gameLevelData.newID)
            {
                SetCameraPosByLevel(ConfigContext.Instance.gameLevelData.curPlayID, true);
            }
            else
            {
                if (int.Parse(ConfigContext.Instance.gameLevelData.curPlayID) + 1 < int.Parse(ConfigContext.Instance.gameLevelData.oldPassedID))
                {
                    SetCameraPosByLevel(ConfigContext.Instance.gameLevelData.curPlayID, true);
                }
                else
                {
                    SetCameraPosByLevel(ConfigContext.Instance.gameLevelData.newID, false);
                }
            }
            CreateBGTexture();
            _playerSelf.SetPictureShow = true;
        }
        
        // Player movement and unlock animations run only after a purchase confirmation or a plain
        // return.
        if (info.parentPanel == UIPanelEnum.SureBuyPanel || info.parentPanel == UIPanelEnum.None)
        {
            WaitToUpdatePos(info);
        }

        // For this specific id match with isNewStart set, input stays off and ClearancePanel opens
        // after one second.
        if (TileGameManager.Instance.currentID == "120" && ConfigContext.Instance.gameLevelData.curPlayID == "120" && TileGameManager.Instance.isNewStart)
        {
            OutEasyTouch();
            ScheduledTaskManager.main.WaitFor(1.0f).Then(() =>
            {
                PanelController.DisplayPanel(UIPanelEnum.ClearancePanel);
                TileGameManager.Instance.isNewStart = false;
            });
        }
    }

    /// <summary>
    /// With nothing new passed, the marker just sits on the last passed level. Otherwise it starts
    /// on the level before newID. Then, at 1.6 s the previous level's stars reappear, at 1.8 s the
    /// new level unlocks, at 2.3 s the player walks there, and the info panel opens 0.5 s after the
    /// walk if isNewStart is set.
    /// </summary>
    private void WaitToUpdatePos(WindowInfo info)
    {
        if (ConfigContext.Instance.gameLevelData.oldPassedID == ConfigContext.Instance.gameLevelData.newID)
        {
            PhotoPath._instance.SetPlayerPos(_playerSelf.transform, GetLevelPercent(ConfigContext.Instance.gameLevelData.oldPassedID));
            if (TileGameManager.Instance.isNewStart && TileGameManager.Instance.currentID != "120" && ConfigContext.Instance.gameLevelData.curPlayID != "120")
            {
                OutEasyTouch();
                WaitToOpenPanel(1.0f);
            }
        }
        else
        {
            string oldID = ConfigContext.Instance.GetPreIDByID(ConfigContext.Instance.gameLevelData.newID);

            PhotoPath._instance.SetPlayerPos(_playerSelf.transform, GetLevelPercent(oldID));

            //当前关是通过状态，新关未开启，进入新关界面
            if (TileGameManager.Instance.isNewStart)
            {
                OutEasyTouch();
                NotifyUtil.SendNotifyToUI(UIMessageEnum.OnButtonEnable, false);
                // If the current level is open but the new level's is not, only the panel is shown
                // and the unlock chain is skipped.
                if (ConfigContext.Instance.GetOpenValueByID(TileGameManager.Instance.currentID) == 1 &&
                    ConfigContext.Instance.GetOpenValueByID(ConfigContext.Instance.gameLevelData.newID) == 0)
                {
                    WaitToOpenPanel(1.0f);
                    return;
                }
            }

            // A new level that is not open stops here; pending new-start input locks are released.
            if (ConfigContext.Instance.GetOpenValueByID(ConfigContext.Instance.gameLevelData.newID) == 0)
            {
                if (TileGameManager.Instance.isNewStart)
                {
                    TileGameManager.Instance.isNewStart = false;
                    InEasyTouch();
                    NotifyUtil.SendNotifyToUI(UIMessageEnum.OnButtonEnable, true);
                }
                return;
            }
            float _delay = 0f;
            // Both branches leave _delay at 0. The BuyAreaPanel path only skips the star step,
            // because an area unlock has no finished level to decorate.
            if (info.parentPanel == UIPanelEnum.BuyAreaPanel)
            {
                _delay = 0f;
            }
            else
            {
                LevelChoose beforeLevel = GetLevelByID(oldID);//前一关
                // GetLevelByID returns null for an unknown id, so oldID and newID must match
                // existing buttons.
                beforeLevel.StarEnable(false);
                WaitToOpenStar(beforeLevel, 1.6f);
            }
            LevelChoose newLevel = GetLevelByID(ConfigContext.Instance.gameLevelData.newID);//当前关
            newLevel.showLock = true;
            ScheduledTaskManager.main.WaitFor(1.8f - _delay).Then(() =>
            {
                OpenTheLevelLock();
                ScheduledTaskManager.main.WaitFor(0.5f).Then(() =>
                {
                    float _time = UpdatePos();
                    if (TileGameManager.Instance.isNewStart)
                    {
                        WaitToOpenPanel(_time + 0.5f);
                    }
                });
            });
        }
    }

    /// <summary>
    /// Saves the new level as visible and unlocked through ConfigContext before hiding its lock
    /// overlay, so rebuilt buttons later read it as open.
    /// </summary>
    private void OpenTheLevelLock()
    {
        PlayerLevelData curLevel = new PlayerLevelData();
        curLevel = ConfigContext.Instance.GetPlayerInfoByID(ConfigContext.Instance.gameLevelData.newID);//当前关
        curLevel.visiable = true;
        curLevel.locked = false;
        ConfigContext.Instance.SavePlayerInfo(curLevel);
        
        LevelChoose newLevel = GetLevelByID(ConfigContext.Instance.gameLevelData.newID);//当前关
        newLevel.showLock = false;

    }

    /// <summary>
    /// oldPassedID is set to newID only after the move starts. A later UpdateLevelInfo then sees
    /// old == new and just places the marker on newID instead of replaying the walk.
    /// </summary>
    private float UpdatePos()
    {
        float _t = UpdateSelfPos(ConfigContext.Instance.gameLevelData.newID);
        ConfigContext.Instance.gameLevelData.oldPassedID = ConfigContext.Instance.gameLevelData.newID;
        return _t;
    }

    /// <summary>
    /// Clears isNewStart and re-enables UI buttons in the same callback that opens LevelInfoPanel
    /// for currentID, with MapPanel recorded as its parent.
    /// </summary>
    private void WaitToOpenPanel(float delay = 0.0f)
    {
        ScheduledTaskManager.main.WaitFor(delay).Then(() =>
        {
            WindowInfo windowInfo = new WindowInfo();
            windowInfo.parentPanel = UIPanelEnum.MapPanel;
            windowInfo.id = TileGameManager.Instance.currentID;
            TileGameManager.Instance.isNewStart = false;
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnButtonEnable, true);
            PanelController.DisplayPanel(UIPanelEnum.LevelInfoPanel, windowInfo);
        });

    }

    private void WaitToOpenStar(LevelChoose _choose, float delay = 0.0f)
    {
        ScheduledTaskManager.main.WaitFor(delay).Then(() =>
        {
            _choose.StarEnable(true);
        });
    }

    /// <summary>
    /// Inertia after a flick. It stops when the camera passes the upper or lower limit, or lands
    /// exactly on targetPos. Background tiles are refreshed each frame while it glides.
    /// </summary>
    void Update ()
    {
        if (isDump)
        {
            if (_cameraTran.localPosition.y > _levelList[_levelList.Count - 1].transform.localPosition.y + defaultLength ||
                _cameraTran.localPosition.y < _levelList[0].transform.localPosition.y + defaultLength)
            {
                isDump = false;
            }
            if (isDump)
            {
                CreateBGTexture();
                _cameraTran.localPosition = Vector3.SmoothDamp(_cameraTran.localPosition, targetPos, ref velocity, dampTime);

                if (_cameraTran.localPosition == targetPos)
                {
                    isDump = false;
                }
            }
        }
    }

    /// <summary>
    /// A tap halts any glide and pins targetPos to the camera, so the next flick starts from where
    /// the camera is.
    /// </summary>
    private void SimpleTap(Gesture gesture)
    {
        isDump = false;
        if (_cameraTran != null)
        {
            targetPos = _cameraTran.localPosition;
        }
    }

    /// <summary>
    /// World position of the finger at the previous drag step. Zero means no previous point.
    /// </summary>
    private Vector3 _oldV = Vector3.zero;
    /// <summary>
    /// _offset is the unsigned distance the finger moved, and the swipe type supplies the
    /// direction. An up swipe lowers the camera, but only while it is above the first level.
    /// targetPos moves by _offset * swipeDelta * deltaTime, capped at dumpMax: 0.1 * 200 * 0.016 =
    /// 0.32. _oldV advances only when the camera actually moved.
    /// </summary>
    private void OnSwipe(Gesture gesture)
    {
        CreateBGTexture();
        float _offset = 0.0f;
        Vector3 _currentV = Vector3.zero;
        // With no previous point, _currentV stays zero and so does _offset, so the first event
        // only records the finger.
        if (_oldV != Vector3.zero)
        {
            _currentV = Camera.main.ScreenToWorldPoint(new Vector3(EasyTouch.GetFingerPosition(0).x, EasyTouch.GetFingerPosition(0).y, 0));
        }
        _offset = Vector3.Distance(_currentV, _oldV);

        if (gesture.swipe == EasyTouch.SwipeType.Up)//上划
        {
            if (_cameraTran.localPosition.y > _levelList[0].transform.localPosition.y)
            {
                float y = _offset * swipeDelta * Time.deltaTime;
                if (y >= dumpMax)
                {
                    y = dumpMax;
                }
                targetPos -= new Vector3(0f, y, 0f);
                _cameraTran.localPosition -= new Vector3(0f, _offset, 0f);
                _oldV = Camera.main.ScreenToWorldPoint(new Vector3(EasyTouch.GetFingerPosition(0).x, EasyTouch.GetFingerPosition(0).y, 0));
            }
        }
        else if (gesture.swipe == EasyTouch.SwipeType.Down)//下划
        {
            if (_cameraTran.localPosition.y < _levelList[_levelList.Count - 1].transform.localPosition.y)
            {
                float y = _offset * swipeDelta * Time.deltaTime; 
                if (y <= -dumpMax)
                {
                    y = -dumpMax;
                }
                targetPos += new Vector3(0f, y, 0f);
                _cameraTran.localPosition += new Vector3(0f, _offset, 0f);
                _oldV = Camera.main.ScreenToWorldPoint(new Vector3(EasyTouch.GetFingerPosition(0).x, EasyTouch.GetFingerPosition(0).y, 0));
            }
        }
    }

    /// <summary>
    /// Records the finger's starting world point, which OnSwipe measures from, and stops any glide.
    /// </summary>
    private void OnSwipeStart(Gesture gesture)
    {
        _oldV = Camera.main.ScreenToWorldPoint(new Vector3(EasyTouch.GetFingerPosition(0).x, EasyTouch.GetFingerPosition(0).y, 0));
        isDump = false;
        if (_cameraTran != null)
        {
            targetPos = _cameraTran.localPosition;
        }
    }

    /// <summary>
    /// A swipe ending within defaultLength of the first level (up) or last level (down) tweens the
    /// camera back to that margin and skips inertia. Otherwise only a quick gesture (0.01–0.4 s)
    /// starts the glide.
    /// </summary>
    private void OnSwipeEnd(Gesture gesture)
    {
        if (_cameraTran != null && gesture.swipe == EasyTouch.SwipeType.Up)
        {
            if (_cameraTran.localPosition.y <= _levelList[0].transform.localPosition.y + defaultLength)
            {
                isDump = false;
                LeanTween.moveLocalY(_cameraTran.gameObject, _levelList[0].transform.localPosition.y + defaultLength, reboundTime).setEase(LeanTweenType.linear);
                return;
            }
        }
        else if (_cameraTran != null && gesture.swipe == EasyTouch.SwipeType.Down)
        {
            if (_cameraTran.localPosition.y >= _levelList[_levelList.Count - 1].transform.localPosition.y - defaultLength)
            {
                isDump = false;
                LeanTween.moveLocalY(_cameraTran.gameObject, _levelList[_levelList.Count - 1].transform.localPosition.y - defaultLength, reboundTime).setEase(LeanTweenType.linear);
                return;
            }
        }
        if (gesture.actionTime < 0.4f && gesture.actionTime > 0.01f)
        {
            isDump = true;
        }
        else
        {
            isDump = false;
        }
    }

    #region CreateBGTexture

    /// <summary>
    /// Band index: y 10 gives (10 + 7.915) / 15.83 = 1.13, truncated to 1, plus 1 = 2, so tiles sit
    /// at 0, 15.83 and 31.66. The cast truncates toward zero, so index 1 covers y from -23.745 to
    /// 7.915.
    /// </summary>
    public void CreateBGTexture()
    {
        int _index = (int)((_cameraTran.transform.localPosition.y + defaultHeight / 2f) / defaultHeight) + 1;//确定当前摄像机区间

        if (currentIndex != _index)
        {
            ClearBackground(_bgGroup);

            _bgGroup.Add(CreateNewTexture(new Vector3(0f, defaultHeight * (_index - 1) - defaultHeight, 0f)));
            _bgGroup.Add(CreateNewTexture(new Vector3(0f, defaultHeight * (_index - 1), 0f)));
            _bgGroup.Add(CreateNewTexture(new Vector3(0f, defaultHeight * (_index - 1) + defaultHeight, 0f)));
            
            currentIndex = _index;
        }
    }

    /// <summary>
    /// Loads the prefab and parents the copy under _bgParent with identity scale and rotation, so
    /// the position is in band units.
    /// </summary>
    private tk2dSprite CreateNewTexture(Vector3 position)
    {
        Transform BGEffectPrefab = GameObjectUtil.LoadGameObject("Icon/BG2dSprite");
        tk2dSprite _sprite = GameObjectUtil.InstantiateObject(BGEffectPrefab).GetComponent<tk2dSprite>();
        _sprite.transform.parent = _bgParent;
        _sprite.transform.localPosition = position;
        _sprite.transform.localScale = Vector3.one;
        _sprite.transform.localEulerAngles = Vector3.zero;
        _sprite.name = "BgTexture";
        return _sprite;
    }

    /// <summary>
    /// Destroys each tile's GameObject, then empties the list, so CreateBGTexture always keeps
    /// exactly three tiles.
    /// </summary>
    private void ClearBackground(List<tk2dSprite> _sprList)
    {
        for (int i = 0; i < _sprList.Count; i++)
        {
            GameObject.DestroyObject(_sprList[i].gameObject);
        }
        _sprList.Clear();
    }

    #endregion

    /// <summary>
    /// Destroys the previous clouds, then adds one cloud per area whose open value is 0. It is
    /// placed at the path percent of the area's first level.
    /// </summary>
    private void CreateClouds()
    {
        for (int i = 0; i < _cloudsList.Count; i++)
        {
            if (_cloudsList[i] != null)
            {
                GameObject.DestroyObject(_cloudsList[i].gameObject);
            }
        }
        _cloudsList.Clear();
        List<AreaData> _areaDataList = ConfigContext.Instance.GetAreaDataList();
        if (_areaDataList != null && _areaDataList.Count > 0)
        {
            foreach (AreaData item in _areaDataList)
            {
                if (ConfigContext.Instance.GetOpenValueByArea(item.area) == 0)
                {
                    int _firstID = ConfigContext.Instance.GetFirstIDByArea(item.area);
                    string _newID = _firstID.ToString();
                    // Zero-pads the numeric id to three digits to match level ids: 7 becomes
                    // "007", 42 becomes "042", and 123 stays "123".
                    if (_newID.Length > 2)
                    {

                    }
                    else if (_newID.Length > 1)
                    {
                        _newID = "0" + _firstID;
                    }
                    else if (_newID.Length > 0)
                    {
                        _newID = "00" + _firstID;
                    }

                    float _number = GetLevelPercent(_newID);
                    CreateCloudTexture(_newID, _number, item.area);
                }
            }
        }
    }

    /// <summary>
    /// showLock is set only when the level before the area's first level is passed. CloudLockEnable
    /// makes only those clouds clickable.
    /// </summary>
    private void CreateCloudTexture(string _id,float _position, string _area)
    {
        Transform Prefab = GameObjectUtil.LoadGameObject("Component/CloudLock");
        CloudLock cloud = GameObjectUtil.InstantiateObject(Prefab).GetComponent<CloudLock>();
        cloud.transform.parent = _cloudsParent;
        cloud.transform.localScale = Vector3.one;
        cloud.transform.localEulerAngles = Vector3.zero;
        cloud.transform.name = "CloudLock";
        PhotoPath._instance.SetMiddlePos(cloud.transform, _position);
        cloud.area = _area;
        cloud.locked = true;
        string newID = ConfigContext.Instance.GetPreIDByID(_id);
        PlayerLevelData curInfo = ConfigContext.Instance.GetPlayerInfoByID(newID);
        if(curInfo.passed == true)
        {
            cloud.showLock = true;
        }
        else
        {
            cloud.showLock = false;
        }
        _cloudsList.Add(cloud);
    }

    /// <summary>
    /// Returns the first cloud with the given area. An empty list returns the instance created on
    /// the first line.
    /// </summary>
    private CloudLock GetCloudByArea(string _area)
    {
        CloudLock _cloudLock = new CloudLock();
        if (_cloudsList != null && _cloudsList.Count <= 0)
        {
            return _cloudLock;
        }
        foreach (CloudLock item in _cloudsList)
        {
            if (item.area == _area)
            {
                _cloudLock = item;
                break;
            }
        }
        return _cloudLock;
    }

    /// <summary>
    /// An empty predecessor id means newID is the first level, so the marker snaps to "001" and no
    /// delay is returned. Otherwise the marker walks between the two path percents and the walk
    /// time is returned. The camera follows only if it sits below the new level's path point.
    /// </summary>
    public float UpdateSelfPos(string _newID)
    {
        float _timeDelay = 0f;
        string _oldID = ConfigContext.Instance.GetPreIDByID(_newID);
        if (_oldID == string.Empty)
        {
            PhotoPath._instance.SetPlayerPos(_playerSelf.transform, GetLevelPercent("001"));
            return _timeDelay;
        }
        _timeDelay = PhotoPath._instance.PlayerMove(_playerSelf.transform, GetLevelPercent(_oldID),GetLevelPercent(_newID));
        if (_cameraTran.localPosition.y < PhotoPath._instance.GetPath().point(GetLevelPercent(_newID)).y)
        {
            PhotoPath._instance.CameraMove(_cameraTran, GetLevelPercent(_oldID), GetLevelPercent(_newID), this);
        }
        return _timeDelay;
    }

    /// <summary>
    /// Linear search by id. An unknown id, or no data, yields 0, the start of the path.
    /// </summary>
    public float GetLevelPercent(string _levelID)
    {
        if (_levelInfoData != null)
        {
            for (int i = 0; i < _levelInfoData.Count; i++)
            {
                if (_levelInfoData[i].id == _levelID)
                {
                    return _levelInfoData[i].pathPercent;
                }
            }
        }
        return 0f;
    }

    /// <summary>
    /// Only instantiates and names the buttons. Data and positions come later from InitLevelInfo.
    /// The "TkChooseLevel" prefix is how ChooseLevelHandle recognises a level button.
    /// </summary>
    public void CreateLevels()
    {
        if (_levelInfoData == null || _levelInfoData.Count <= 0)
        {
            return;
        }
        Transform Prefab = GameObjectUtil.LoadGameObject("Component/TkChooseLevel");

        for (int i = 0; i < _levelInfoData.Count; i++)
        {
            LevelChoose _buttonLevel = GameObjectUtil.InstantiateObject(Prefab).GetComponent<LevelChoose>();
            _buttonLevel.transform.parent = _levelParent;
            _buttonLevel.transform.localScale = Vector3.one;
            _buttonLevel.name = "TkChooseLevel-" + i;
            _levelList.Add(_buttonLevel);
        }
    }

    /// <summary>
    /// Binds player data i to button i and places it at level i's path percent.
    /// </summary>
    private void InitLevelInfo()
    {
        if (_levelList == null || _levelList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < _levelList.Count; i++)
        {
            _levelList[i].SetLevel(_playerLevelData[i]);
            PhotoPath._instance.SetPlayerPos(_levelList[i].transform, _levelInfoData[i].pathPercent);
        }
    }

    /// <summary>
    /// Scans the whole list, so the last match wins. Returns null when nothing matches.
    /// </summary>
    private LevelChoose GetLevelByID(string _levelID)
    {
        LevelChoose _level = null;
        if (_levelList == null || _levelList.Count <= 0)
        {
            return _level;
        }
        for (int i = 0; i < _levelList.Count; i++)
        {
            if (_levelList[i].playerInfo.id == _levelID)
            {
                _level = _levelList[i];
            }
        }
        return _level;
    }

    /// <summary>
    /// Toggles each button's tk2dUIItem so level buttons ignore clicks while another panel is open.
    /// </summary>
    private void LevelChooseEnable(bool isOpen)
    {
        if (_levelList == null || _levelList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < _levelList.Count; i++)
        {
            _levelList[i].GetComponent<tk2dUIItem>().enabled = isOpen;
        }
    }

    /// <summary>
    /// Clouds without showLock are never re-enabled here, so they stay unclickable.
    /// </summary>
    private void CloudLockEnable(bool isOpen)
    {
        if (_cloudsList == null || _cloudsList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < _cloudsList.Count; i++)
        {
            if (_cloudsList[i].showLock == true)
            {
                _cloudsList[i].GetComponent<tk2dUIItem>().enabled = isOpen;
                _cloudsList[i].GetComponent<BoxCollider>().enabled = isOpen;
            }
        }
    }

    /// <summary>
    /// Places the camera on the level's height at z -7. A level below y 0 uses its own y only when
    /// inMoveState is set, otherwise 0. Heights above the last level's y are clamped to it.
    /// </summary>
    private void SetCameraPosByLevel(string levelID, bool inMoveState)
    {
        if (_levelList == null || _levelList.Count <= 0)
        {
            return;
        }

        float max = _levelList[_levelList.Count - 1].transform.localPosition.y;

        for (int i = 0; i < _levelList.Count; i++)
        {
            if (_levelList[i].playerInfo.id == levelID)
            {
                if (_levelList[i].transform.localPosition.y < 0)
                {
                    if (inMoveState == true)
                    {
                        _cameraTran.localPosition = new Vector3(0f, _levelList[i].transform.localPosition.y, -7f);
                    }
                    else
                    {
                        _cameraTran.localPosition = new Vector3(0f, 0f, -7f);
                    }
                }
                else if (_levelList[i].transform.localPosition.y > max)
                {
                    _cameraTran.localPosition = new Vector3(0f, max, -7f);
                }
                else
                {
                    _cameraTran.localPosition = new Vector3(0f, _levelList[i].transform.localPosition.y, -7f);
                }
            }
        }
    }

    /// <summary>
    /// Creates one PlayerButton under friendParent per entry and keeps it in _friendButtonList.
    /// </summary>
    public void CreateFriends(List<FriendPosInfo> _infoList)
    {
        Transform Component = GameObjectUtil.LoadGameObject(string.Empty);
        for (int i = 0; i < _infoList.Count; i++)
        {
            PlayerButton _frind = GameObjectUtil.InstantiateObject(Component).GetComponent<PlayerButton>();
            _frind.transform.parent = friendParent;
            _frind.transform.localScale = Vector3.one;
            _friendButtonList.Add(_frind);
        }
    }

    /// <summary>
    /// Ignored while hasClickedButton is set. Any click stops the glide first. An unlocked level
    /// button opens LevelInfoPanel. A closed cloud opens its area immediately if the star total
    /// meets the target and reports area_lock to the server; otherwise it hands the padded id and
    /// cloud to BuyAreaPanel.
    /// </summary>
    public void ChooseLevelHandle(tk2dUIItem go)
    {
        if (TileGameManager.Instance.hasClickedButton)
        {
            return;
        }

        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        isDump = false;
        if (_cameraTran != null)
        {
            targetPos = _cameraTran.localPosition;
        }
        if (go.transform.name.Contains("TkChooseLevel"))
        {
            LevelChoose info = go.GetComponent<LevelChoose>();
            string _id = info.playerInfo.id;
            if (info.playerInfo.locked == false)
            {
                OutEasyTouch();
                WindowInfo windowInfo = new WindowInfo();
                windowInfo.id = _id;
                PanelController.DisplayPanel(UIPanelEnum.LevelInfoPanel, windowInfo);
            }
        }
        else if (go.transform.name.Contains("CloudLock"))
        {
            CloudLock info = go.GetComponent<CloudLock>();
            string _area = info.area;
            int _firstID = ConfigContext.Instance.GetFirstIDByArea(_area);
                
            string _newID = _firstID.ToString();
            if (_newID.Length > 2)
            {

            }
            else if (_newID.Length > 1)
            {
                _newID = "0" + _firstID;
            }
            else if (_newID.Length > 0)
            {
                _newID = "00" + _firstID;
            }

            if (ConfigContext.Instance.GetOpenValueByArea(_area) == 0)
            {
                int _sum = ConfigContext.Instance.GetCurrentStarsSum();
                int _target = ConfigContext.Instance.GetTargetStars();
                if (_sum >= _target)
                {
                    ConfigContext.Instance.OpenAreaByID(_newID);
                    OpenLockCloud(info);

                    Dictionary<string, string> _openArea = new Dictionary<string, string>();
                    _openArea.Add("area_lock", ConfigContext.Instance.GetAreaLockData());
                    ConnectionManager.Instance.SentAreaLockRequest(_openArea);
                }
                else
                {
                    OutEasyTouch();
                    WindowInfo windowInfo = new WindowInfo();
                    windowInfo.parentPanel = UIPanelEnum.MapPanel;
                    windowInfo.id = _newID;
                    windowInfo.cloudLock = info;
                    PanelController.DisplayPanel(UIPanelEnum.BuyAreaPanel, windowInfo);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Moves the camera to the path point of the level before newID unless it is already at that
    /// height, leaving _timeDelay 0. After the move it plays the cloud animation. It then reruns
    /// WaitToUpdatePos as a BuyAreaPanel return, which skips the star step.
    /// </summary>
    public void OpenLockCloud(CloudLock _cloudLock)
    {
        string _oldID = ConfigContext.Instance.GetPreIDByID(ConfigContext.Instance.gameLevelData.newID);
        float _timeDelay = 0f;
        Vector3 _pos = PhotoPath._instance.GetPath().point(GetLevelPercent(_oldID));
        if (_cameraTran.localPosition.y < PhotoPath._instance.GetPath().point(GetLevelPercent(_oldID)).y)
        {
            _timeDelay = PhotoPath._instance.CameraMovefromAnyPos(_cameraTran, _cameraTran.localPosition, _pos, this);
        }
        else if (_cameraTran.localPosition.y > PhotoPath._instance.GetPath().point(GetLevelPercent(_oldID)).y)
        {
            _timeDelay = PhotoPath._instance.CameraMovefromAnyPos(_cameraTran, _cameraTran.localPosition, _pos, this);
        }

        ScheduledTaskManager.main.WaitFor(_timeDelay).Then(() =>
        {
            _cloudLock.PlayUnLockAnimation();
            WindowInfo windowInfo = new WindowInfo();
            windowInfo.parentPanel = UIPanelEnum.BuyAreaPanel;
            WaitToUpdatePos(windowInfo);
        });
    }

    /// <summary>
    /// Keeps the existing picture until the plugin has one.
    /// </summary>
    public void UpdateMyPicture()
    {
        if (PluginsManager.Instance.myPic != null)
        {
            _playerSelf.PlayerPicture = PluginsManager.Instance.myPic;
        }
    }

    /// <summary>
    /// Unsubscribes from the static EasyTouch events so a disabled map no longer reacts to
    /// gestures.
    /// </summary>
    public void OnDisable()
    {
        OutEasyTouch();
    }

}
