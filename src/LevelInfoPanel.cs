/*
 * Shows the pre-level dialog for the level ID passed in WindowInfo. It sets the title, the best or
 * target score, the stars and the player's picture, and lists the level's boosters as toggleable
 * components. Toggled boosters collect in useItemDataList, and StartHandle copies them into
 * TileGameManager before either starting the level or, when energy is low, redirecting to a
 * life-item panel. Starting removes energy, may start the energy countdown and saves its start
 * time, then loads the level scene. Close runs ReSet, which unchecks boosters and clears the
 * selection and ID.
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelInfoPanel : GameBasePanel
{
    public TextMeshProController _levelLabel;
    public TextMeshProController _scoreLabel;
    public TextMeshProController _boosterTitle;
    public TextMeshProController _playLable;
    public UIScrollView _itemScrollView;
    public UIGrid _itemParentGrid;
    public StarComponent _starComponent;
    public Transform _UnFBTran;
    public UITexture _myTexture;//个人头像
    public TextMeshProController _highScoreLabel;//奖杯
    public Transform _startButton;
    public Transform _closeButton;
    private List<LevelItemComponent> _levelItemList;
    /// <summary>
    /// Not read or written in this class.
    /// </summary>
    private bool _hasGetLeaderboard;
    /// <summary>
    /// Blocks a second start click from loading the level twice. Nothing in this class sets it back
    /// to false.
    /// </summary>
    private bool _clickedButton = false;
    /// <summary>
    /// Level ID as a numeric string; it is parsed with int.Parse for the title and the booster
    /// cut-off, so it must be an integer.
    /// </summary>
    private string _currentID = string.Empty;//选关ID
    /// <summary>
    /// Boosters the player has checked. Each entry carries only the item ID, and its count is left
    /// at 0.
    /// </summary>
    List<ItemData> useItemDataList = new List<ItemData>();
    protected override void Awake()
    {
        base.Awake();
        _levelItemList = new List<LevelItemComponent>();
        UIEventListener.Get(_startButton.gameObject).onClick += StartHandle;
        UIEventListener.Get(_closeButton.gameObject).onClick += CloseHandle;
    }
    public override void Open(WindowInfo info)
    {
        base.Open(info);
        // Labels are hidden while the panel scales in and shown again 0.25 s later, halfway
        // through the 0.5 s curve.
        _levelLabel.IsOpen = false;
        _scoreLabel.IsOpen = false;
        _boosterTitle.IsOpen = false;
        _playLable.IsOpen = false;
        _highScoreLabel.IsOpen = false;

        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));

        _currentID = info.id;
        _levelLabel.text = Language.Get<int>("LevelInfoPanel.Label.LevelGrade", int.Parse(_currentID));

        LevelInfoData levelData = ConfigContext.Instance.GetLevelInfoByID(_currentID);

        List<int> pushItems = levelData.pushItems;
        // Builds or reuses booster components for this level's pushed item IDs before the stars
        // and scores are filled in.
        CreateLevelItem(GameManager.Instance().ItemSystem.GetItemDataByLevelIDs(pushItems));

        PlayerLevelData playerLevelData = ConfigContext.Instance.GetPlayerInfoByID(_currentID);
        _starComponent.UpdateStars(playerLevelData.star);
        // With a recorded high score, both labels show it. Otherwise the score label shows the
        // first star stage's target, and the trophy label shows the none text.
        if (playerLevelData.highScore > 0)
        {
            _scoreLabel.text = Language.Get<int>("LevelInfoPanel.Label.HighScore", playerLevelData.highScore) ;
            _highScoreLabel.text = Language.Get<int>("LevelInfoPanel.Label.HighestScore", playerLevelData.highScore);
        }
        else
        {
            _scoreLabel.text = Language.Get<int>("LevelInfoPanel.Label.TargetScore", levelData.starStage[0].starScore);
            _highScoreLabel.text = Language.Get("LevelInfoPanel.Label.None");
        }
        // The panel's texture is replaced only when a player picture is loaded.
        if (PluginsManager.Instance.myPic != null)
        {
            _myTexture.mainTexture = PluginsManager.Instance.myPic;
        }
        CurveInfo curveInfo = new CurveInfo();
        curveInfo.tranObj = _transform;
        curveInfo.curveObj = CurveLibrary.Instance.curve05;
        curveInfo.timeObj = 0.5f;
        PlayCurveByScale(curveInfo);
        ScheduledTaskManager.main.WaitFor(0.25f).Then(() =>
        {
            _levelLabel.IsOpen = true;
            _scoreLabel.IsOpen = true;
            _boosterTitle.IsOpen = true;
            _playLable.IsOpen = true;
            _highScoreLabel.IsOpen = true;
        });
    }

    void StartHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));

        // Selected boosters are copied into the shared list before the energy check, so they are
        // handed over even if this click ends up redirecting.
        TileGameManager.Instance.itemDataList.Clear();
        TileGameManager.Instance.itemDataList.AddRange(useItemDataList);

        // With 4 or less energy the level is not started. The panel first offers an owned
        // five-life item, then an owned twenty-nine-life item, and if neither is owned it opens
        // the buy panel for the five-life item. The ID and parent travel in WindowInfo so that
        // panel can return here.
        if (GameManager.Instance().EnergySystem.GetCurrentEnergyCount() <= 4)
        {
            useItemDataList.Clear();
            WindowInfo info = new WindowInfo();
            info.id = _currentID;
            info.shopTypeEnum = ShopTypeEnum.Item;
            info.parentPanel = UIPanelEnum.LevelInfoPanel;
            if (GameManager.Instance().ItemSystem.HasItem(ItemType.FiveMoreLife))
            {
                info.itemType = ItemType.FiveMoreLife;
                PanelController.DisplayPanel(UIPanelEnum.SureUsePanel, info);
            }
            else if (GameManager.Instance().ItemSystem.HasItem(ItemType.TwityNineMoreLife))
            {
                info.itemType = ItemType.TwityNineMoreLife;
                PanelController.DisplayPanel(UIPanelEnum.SureUsePanel, info);
            }
            else
            {
                info.itemType = ItemType.FiveMoreLife;
                PanelController.DisplayPanel(UIPanelEnum.SureBuyPanel, info);
            }
        }
        else
        {
            if (_clickedButton)
            {
                return;
            }
            _clickedButton = true;
            ConfigContext.Instance.gameLevelData.curPlayID = _currentID;
            TileGameManager.Instance.currentID = _currentID;
            // Playing costs 5 energy, so the check above requires at least 5.
            GameManager.Instance().EnergySystem.RemoveEnergy(5);

            // If no regeneration countdown is running, the current timestamp is saved as LastTime
            // under the account and sent to the server, and then the countdown starts.
            if (!GameManager.Instance().EnergySystem.inCountingDownEnergy)
            {
                int before = (int)System.Math.Truncate(DateUtil.GetTimeStamp());
                EasySaveManager.SaveInt(before, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime");
                GameManager.Instance().EnergySystem.CountDownEnergy();

                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("energy_time", before.ToString());
                ConnectionManager.Instance.SentEnergyTimeRequest(param);
            }
            // When interstitials are enabled and the device is online, an ad is loaded and the
            // go-to-map counter is incremented.
            if (GameConfigManager.Instance.toggleInterstitial && ConnectionCenter.GetInstance().isOnline)
            {
                AdvertisementManager.GetInstance().LoadInterstitialAd(false);
                TileGameManager.Instance.goToMapTimes++;
            }
                
           
            // Scene names are "Lv_" plus the ID, for example "Lv_12".
            Loader.LoadScene("Lv_" + _currentID);
        }
    }

    void ClickItemHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        LevelItemComponent lc = go.GetComponent<LevelItemComponent>();
        // A booster the player owns toggles. If its ID is already in the selection it is unchecked
        // and removed; otherwise a new entry is added and checked. Clicking a booster with count 0
        // opens the buy panel for that item type instead.
        if (lc.ItemCount > 0)
        {
            bool hasInside = false;
            for (int i = 0; i < useItemDataList.Count; i++)
            {
                if (useItemDataList[i].itemID == lc.id)
                {
                    hasInside = true;
                    lc.CheckItem(false);
                    useItemDataList.RemoveAt(i);
                    break;
                }
            }
            if (!hasInside)
            {
                ItemData itemData = new ItemData();
                itemData.itemID = lc.id;
                itemData.itemCount = 0;
                useItemDataList.Add(itemData);
                lc.CheckItem(true);
            }
        }
        else
        {
            PanelController.HidePanel(UIPanelEnum.LevelInfoPanel);
            WindowInfo info = new WindowInfo();
            info.parentPanel = UIPanelEnum.LevelInfoPanel;
            info.shopTypeEnum = ShopTypeEnum.Item;
            info.itemType = lc.itemType;
            PanelController.DisplayPanel(UIPanelEnum.SureBuyPanel, info);
        }
    }
    void CloseHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        WindowInfo info = new WindowInfo();
        info.parentPanel = UIPanelEnum.LevelInfoPanel;
        PanelController.HidePanel(UIPanelEnum.LevelInfoPanel);
        PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);
    }
    string LevelTargetToString(CountEnum _enum)
    {
        // None and Moves both map to the moves text, and Times maps to the timed text. An unlisted
        // value returns an empty string.
        string str = string.Empty;
        switch (_enum)
        {
            case CountEnum.None:
                str = Language.Get("LevelInfoPanel.Label.MovesTarget");
                break;
            case CountEnum.Moves:
                str = Language.Get("LevelInfoPanel.Label.MovesTarget");//最省步数(S)  
                break;
            case CountEnum.Times:
                str = Language.Get("LevelInfoPanel.Label.TimedTarget");//最短时间(T)
                break;
        }
        return str;
    }
    /// <summary>
    /// 刷新道具数量
    /// </summary>
    void OnRefreshDestroyerItem(ItemType type)
    {
        LevelItemComponent com = new LevelItemComponent();
        // Updates the count of the first component whose type matches. Other types leave the list
        // unchanged.
        for (int i = 0; i < _levelItemList.Count; i++)
        {
            if (_levelItemList[i].itemType == type)//找到该道具的type
            {
                com = _levelItemList[i];
                com.ItemCount = GameManager.Instance().ItemSystem.GetItemCount(com.itemType);
                return;
            }
        }
    }
    void CreateLevelItem(ItemProperty[] data)
    {
        // Each level shows only its own boosters: the previous level's are removed unless as many
        // are reused below.
        if (data == null || _levelItemList.Count != data.Length) ClearLevelItems(_levelItemList);
        if (data == null || data.Length <= 0)
        {
            return;
        }
        // Levels 1 to 6 hide the booster area and return before creating components. Components
        // kept from an earlier level with the same item count remain, but hidden.
        if (int.Parse(_currentID) <= 6)
        {
            _itemScrollView.gameObject.SetActive(false);
            _boosterTitle.gameObject.SetActive(false);
            return;
        }
        _itemScrollView.gameObject.SetActive(true);
        _boosterTitle.gameObject.SetActive(true);
        // When there are as many components as items they are reused and updated in order.
        if (_levelItemList.Count == data.Length)
        {
            for (int i = 0; i < _levelItemList.Count; i++)
            {
                _levelItemList[i].UpdateComponent(data[i]);
            }
            _itemParentGrid.Reposition();
            return;
        }

        // Reached only when the list was just cleared, so each item gets a fresh component wired
        // to ClickItemHandle.
        Transform itemPrefab = GameObjectUtil.LoadGameObject("Component/LevelItemComponent");

        for (int i = 0; i < data.Length; i++)
        {
            LevelItemComponent com = GameObjectUtil.InstantiateObject(itemPrefab).GetComponent<LevelItemComponent>();
            com.transform.parent = _itemParentGrid.transform;
            com.transform.localPosition = Vector3.zero;
            com.transform.localScale = Vector3.one;
            com.UpdateComponent(data[i]);
            _levelItemList.Add(com);

            // Levels 1 to 6 return before this loop, so this check always takes the else branch
            // here.
            if (int.Parse(_currentID) <= 6)
            {
                com.SetComponentForbit(true);
            }
            else
            {
                com.SetComponentForbit(false);
            }
            // The handler is attached only to newly created components; reused ones keep the
            // handler they already have.
            UIEventListener.Get(com.gameObject).onClick += ClickItemHandle;

        }
        _itemParentGrid.Reposition();
    }

    void ClearLevelItems(List<LevelItemComponent> _Com)
    {
        for (int viewIndex = 0; viewIndex < _Com.Count; viewIndex++)
        {
            // Destroys each component's GameObject and then empties the list; CreateLevelItem uses
            // this when the item count changes.
            DestroyObject(_Com[viewIndex].gameObject);
        }
        _Com.Clear();
    }
    void ClearLeaderboardItems(List<LeaderboardComponent> _Com)
    {
        // Same destroy-then-clear routine for leaderboard entries; no caller appears in this
        // class.
        for (int viewIndex = 0; viewIndex < _Com.Count; viewIndex++)
        {
            DestroyObject(_Com[viewIndex].gameObject);
        }
        _Com.Clear();
    }
    public override void Close()
    {
        ReSet();
        base.Close();
    }
    public void ReSet()
    {
        // Booster components are only unchecked, not destroyed, so CreateLevelItem can reuse them
        // when the next level has as many boosters.
        foreach (LevelItemComponent com in _levelItemList)
        {
            com.CheckItem(false);
        }
        useItemDataList.Clear();
        _itemScrollView.ResetPosition();
        _currentID = string.Empty;
    }
}
