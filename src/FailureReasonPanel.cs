/*
 * Shown when a level is lost. It lists each win condition as met or not met and offers to continue
 * by buying one item. Open reads the item type and the level and win-condition data from
 * WindowInfo, fills the price and icon, and builds one FailureComponent row per relevant goal.
 * Continue charges coins, grants and uses the item plus three hammers, and notifies the game UI.
 * If there are not enough coins, it opens the coin shop instead. Give up ends the game directly.
 * Closing destroys the rows and frees tiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class FailureReasonPanel : GameBasePanel
{
    public TextMeshProController _tipsLabel;
    public TextMeshProController _priceLabel;
    public UITexture _texture;
    public Transform _continueButton;
    public Transform _giveUpButton;
    public UIGrid _failureGrid;

    /// <summary>
    /// Item offered by the continue button; set on each Open and read again in ContinueHandle.
    /// </summary>
    private ItemType _itemType;//需要使用到道具类型
    private ItemProperty _itemData;//道具配置信息
    private List<FailureComponent> _failureComList;
    protected override void Awake()
    {
        base.Awake();
        _failureComList = new List<FailureComponent>();
        UIEventListener.Get(_continueButton.gameObject).onClick += ContinueHandle;
        UIEventListener.Get(_giveUpButton.gameObject).onClick += GiveUpHandle;
    }
    public override void Open(WindowInfo info)
    {
        base.Open(info);
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));
        _itemType = info.itemType;
        // The configured price is shown first and then overridden below for two item types, which
        // must match the amounts charged in ContinueHandle.
        _itemData = GameManager.Instance().ItemSystem.GetItemDataByType(_itemType);
        _priceLabel.text = _itemData.price.ToString();
        _texture.mainTexture = ConfigContext.Instance.GetTexture2D(_itemData.texture);

        //金币打折处理
        if (_itemType == ItemType.FiveMoreSteps)
        {
            // Fixed price shown for this item; ContinueHandle charges the same 119.
            _priceLabel.text = string.Empty + 119;
        }
        else if (_itemType == ItemType.ResurrectionInGame) {
            _priceLabel.text = string.Empty + 189;
        }
        failureReasons(info.levelInfoData, info.winConditionData);
    }
    /// <summary>
    /// 显示未完成的目标
    /// </summary>
    void failureReasons(LevelInfoData _levelInfoData, WinConditionData _winConditionData)
    {
        // The tips label names the exhausted resource when the level's counter has run out, and is
        // otherwise left empty.
        if (_levelInfoData.countType == CountEnum.Moves)
        {
            if (!_winConditionData.HasMoves)
            {
                _tipsLabel.text = Language.Get("FailureReasonPanel.Label.MovesUseUp");
            }
            else
            {
                _tipsLabel.text = string.Empty;
            }
        }
        else if (_levelInfoData.countType == CountEnum.Times)
        {
            if (!_winConditionData.HasTimes)
            {
                _tipsLabel.text = Language.Get("FailureReasonPanel.Label.TimesUseUp");
            }
            else
            {
                _tipsLabel.text = string.Empty;
            }
        }

        //战斗倉鼠
        if (_levelInfoData.levelType == LevelEnum.Battle)
        {
            // Battle levels get an extra row for defeating the enemy, placed first in the grid.
            FailureComponent com_A = CreateFailureReason();
            if (_levelInfoData.enemyType == EnemyEnum.Evilness)
            {
                com_A.SetReason(Language.Get("FailureReasonPanel.Label.BeatEvilness"));
            }
            else if (_levelInfoData.enemyType == EnemyEnum.Dog)
            {
                com_A.SetReason(Language.Get("FailureReasonPanel.Label.BitDog"));
            }

            // The enemy goal counts as met only when enemy blood is zero or below.
            if (TileGameManager.Instance.enemyBlood > 0)
            {
                com_A.IsAchieve = false;
            }
            else
            {
                com_A.IsAchieve = true;
            }
            // A defeated hamster overrides the moves or time message set above.
            if (TileGameManager.Instance.hamsterBlood <= 0)
            {
                _tipsLabel.text = Language.Get("FailureReasonPanel.Label.HamsterBeDefeated");
            }


        }
        // The score row is added for every level. Its target is the score of the first star stage.
        FailureComponent com = CreateFailureReason();
        com.IsAchieve = _winConditionData.IsAchieveScore;
        com.SetReason(Language.Get<int>("FailureReasonPanel.Label.AchieveScore", _levelInfoData.starStage[0].starScore));

        /// 消除周围的所有冰块
        if (_winConditionData.iceDestroiedCount > 0)
        {
            FailureComponent com_B = CreateFailureReason();
            com_B.IsAchieve = _winConditionData.IsAchieveIceDestroied;
            com_B.SetReason(Language.Get("FailureReasonPanel.Label.AchieveIce"));
        }
        // 消除周围的所有石块
        if (_winConditionData.stoneDestroiedCount > 0)
        {
            FailureComponent com_C = CreateFailureReason();
            com_C.IsAchieve = _winConditionData.IsAchieveStoneDestroied;
            com_C.SetReason(Language.Get("FailureReasonPanel.Label.AchieveStone"));
        }
        //收集太妃糖
        if (_winConditionData.GetItemCount() > 0)
        {
            FailureComponent com_D = CreateFailureReason();
            com_D.IsAchieve = _winConditionData.IsAchieveItem;
            com_D.SetReason(Language.Get("FailureReasonPanel.Label.AchieveItem"));
        }

    }
    /// <summary>
    /// 生成失败原因组件
    /// </summary>
    FailureComponent CreateFailureReason()
    {
        // The prefab is loaded on every call. Repositioning after each add keeps the grid laid out
        // even if the caller adds no more rows.
        Transform itemFailurePrefab = GameObjectUtil.LoadGameObject("Component/FailureComponent");
        FailureComponent com = GameObjectUtil.InstantiateObject(itemFailurePrefab).GetComponent<FailureComponent>();
        com.transform.parent = _failureGrid.transform;
        com.transform.localPosition = Vector3.zero;
        com.transform.localScale = Vector3.one;
        _failureComList.Add(com);
        _failureGrid.Reposition();
        return com;
    }
    void ContinueHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));

        // Prices here mirror the overridden labels in Open.
        int price = 0;
        if (_itemType == ItemType.FiveMoreSteps)
        {
            price = 119;
        }
        else if (_itemType == ItemType.ResurrectionInGame) {
            price = 189;
        }
        int coin = GameManager.Instance().ItemSystem.GetAllCoin();
        // If coins suffice, they are removed and the coin label is refreshed. Otherwise the coin
        // shop opens with this panel as parent, and the method returns without granting anything,
        // so the failure panel stays open.
        if (coin >= price)
        {
            GameManager.Instance().ItemSystem.RemoveCoin(price);
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateCoinLabel, null);
        }
        else
        {
            WindowInfo info = new WindowInfo();
            info.parentPanel = UIPanelEnum.FailureReasonPanel;
            info.shopTypeEnum = ShopTypeEnum.Coin;
            PanelController.DisplayPanel(UIPanelEnum.TipsforBuyCoinPanel, info);
            return;
        }
        // One of the chosen item and three hammers are added, and then the chosen item is used
        // immediately in game. The net effect is the bonus applied plus three spare hammers.
        GameManager.Instance().ItemSystem.AddItem(_itemType, 1);
        GameManager.Instance().ItemSystem.AddItem(ItemType.Hammer, 3);

        if (_itemType == ItemType.FiveMoreSteps)
        {
            ItemStateDate stateData = new ItemStateDate();
            stateData.useInGame = true;
            GameManager.Instance().ItemSystem.UseItem(_itemType, stateData);
        }
        else if (_itemType == ItemType.ResurrectionInGame)
        {
            ItemStateDate stateData = new ItemStateDate();
            stateData.useInGame = true;
            GameManager.Instance().ItemSystem.UseItem(_itemType, stateData);
        }

        // Two refresh messages are sent, one for the bought item and one for hammers, so both
        // counters in the game UI update.
        NotifyUtil.SendNotifyToUI(UIMessageEnum.OnRefreshGameItem, (object)_itemType);
        NotifyUtil.SendNotifyToUI(UIMessageEnum.OnRefreshGameItem, (object)ItemType.Hammer);

        PanelController.HidePanel(UIPanelEnum.FailureReasonPanel);
    }
    void GiveUpHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        // The item-use flag is cleared before ending the game, so the end sequence does not treat
        // the game as mid-item.
        ConditionManager.Instance.inUsingItem = false;
        ConditionManager.Instance.EndGameDirectly(false);
        PanelController.HidePanel(UIPanelEnum.FailureReasonPanel);

    }
    void ClearLevelItems(List<FailureComponent> _Com)
    {
        // Destroys each row's GameObject and empties the list so the next Open starts an empty
        // grid.
        for (int viewIndex = 0; viewIndex < _Com.Count; viewIndex++)
        {
            DestroyObject(_Com[viewIndex].gameObject);
        }
        _Com.Clear();
    }

    public override void Close()
    {
        ClearLevelItems(_failureComList);
        // Rows are removed and tiles freed before base.Close runs.
        FreeTiles();
        base.Close();
    }
}
