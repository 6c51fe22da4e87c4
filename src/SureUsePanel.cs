/*
 * A confirmation popup for using one item. On open it records which panel launched it (plus the
 * level id when that is the level info panel) and fills in the item's localized name, description
 * and texture. Confirming consumes the item through the item system, and the extra-life items may
 * also spend energy, start the energy countdown, reload a level scene and report the use to the
 * server. Cancelling can end the current game instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class SureUsePanel : GameBasePanel
{
    public Transform _closeButton;
    public Transform _useButton;
    public TextMeshProController _useLabel;
    public UITexture _itemTexture;
    public TextMeshProController _descriptionLabel;

    public ExceptionTran exceptionTran;

    private ItemType _itemType;

    /// <summary>
    /// Set on every Open; UseHandle and CloseHandle both branch on it to choose what using or
    /// cancelling does.
    /// </summary>
    private UIPanelEnum _parentPanel;
    /// <summary>
    /// Only assigned when opened from LevelInfoPanel, so in any other context it still holds the id
    /// from an earlier opening.
    /// </summary>
    private string _currentID;

    /// <summary>
    /// Listeners are attached once per instance here rather than in Open, so reopening the panel
    /// does not stack duplicate click handlers.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(_useButton.gameObject).onClick += UseHandle;
        UIEventListener.Get(_closeButton.gameObject).onClick += CloseHandle;
    }

    public override void Open(WindowInfo info)
    {
        base.Open(info);

        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));

        _parentPanel = info.parentPanel;
        if (_parentPanel == UIPanelEnum.LevelInfoPanel)
        {
            _currentID = info.id;
        }
        // From the backpack, only the two extra-life items can be used; for example, opening it
        // there with FiveMoreSteps hides the use button.
        if (info.parentPanel == UIPanelEnum.BackpackPanel && info.itemType != ItemType.FiveMoreLife && info.itemType != ItemType.TwityNineMoreLife)
        {
            WidgetEnable(_useButton, false);
        }
        else
        {
            WidgetEnable(_useButton, true);
        }
        _itemType = info.itemType;
        ItemProperty itemProperty = GameManager.Instance().ItemSystem.GetItemDataByType(_itemType);
        _useLabel.text = Language.Get(itemProperty.name);
        _descriptionLabel.text = Language.Get(itemProperty.description);

        _itemTexture.mainTexture = ConfigContext.Instance.GetTexture2D(itemProperty.texture);
    }

    private void UseHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        ItemStateDate itemStateDate = new ItemStateDate();
        if (_itemType == ItemType.FiveMoreLife || _itemType == ItemType.TwityNineMoreLife)
        {
            if (_parentPanel == UIPanelEnum.LevelInfoPanel)
            {
                itemStateDate.useInGame = false;
                GameManager.Instance().ItemSystem.UseItem(_itemType, itemStateDate);
                // The chosen level id is written to both the level data and the tile game manager
                // before loading, e.g. id "12" loads scene "Lv_12".
                ConfigContext.Instance.gameLevelData.curPlayID = _currentID;
                TileGameManager.Instance.currentID = _currentID;

                GameManager.Instance().EnergySystem.RemoveEnergy(5);

                // The timestamp is saved and sent only when no countdown is running, so an active
                // countdown keeps its original start time.
                if (!GameManager.Instance().EnergySystem.inCountingDownEnergy)
                {
                    int timeUtc = (int)System.Math.Truncate(DateUtil.GetTimeStamp());
                    EasySaveManager.SaveInt(timeUtc,ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime");
                    GameManager.Instance().EnergySystem.CountDownEnergy();
                    Dictionary<string, string> queryParametersDir = new Dictionary<string, string>();
                    queryParametersDir.Add("energy_time", timeUtc.ToString());
                    ConnectionManager.Instance.SentEnergyTimeRequest(queryParametersDir);
                }

                Loader.LoadScene("Lv_" + _currentID);
            }
            else if (_parentPanel == UIPanelEnum.LoseTipsPanel)
            {
                itemStateDate.useInGame = false;
                GameManager.Instance().ItemSystem.UseItem(_itemType, itemStateDate);

                GameManager.Instance().EnergySystem.RemoveEnergy(5);

                if (!GameManager.Instance().EnergySystem.inCountingDownEnergy)
                {
                    int timeUtc = (int)System.Math.Truncate(DateUtil.GetTimeStamp());
                    EasySaveManager.SaveInt(timeUtc, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime");
                    GameManager.Instance().EnergySystem.CountDownEnergy();
                    Dictionary<string, string> queryParametersDir = new Dictionary<string, string>();
                    queryParametersDir.Add("energy_time", timeUtc.ToString());
                    ConnectionManager.Instance.SentEnergyTimeRequest(queryParametersDir);
                }

                // The item list is cleared before the current level is reloaded, so the retry
                // starts without the previous attempt's items.
                TileGameManager.Instance.itemDataList.Clear();
                Loader.LoadScene("Lv_" + TileGameManager.Instance.currentID);
            }
            else
            {
                // With full energy the life item is refused. The early return skips both hiding
                // the panel and the server report, so the popup stays open and shows the tip.
                if (GameManager.Instance().EnergySystem.IsEnergySpaceFull())
                {
                    FullEnergyTips();
                    return;
                }
                itemStateDate.useInGame = false;
                GameManager.Instance().ItemSystem.UseItem(_itemType, itemStateDate);
            }

            // Every successful life-item use is reported with level "0", empty scores and tools as
            // "id_count", e.g. item id 3 gives "3_1".
            int itemID = GameManager.Instance().ItemSystem.GetItemDataByType(_itemType).id;
            Dictionary<string, string> queryParametersDictionary = new Dictionary<string, string>();
            queryParametersDictionary.Add("level", "0");
            queryParametersDictionary.Add("score", string.Empty);
            queryParametersDictionary.Add("score_sum", string.Empty);
            queryParametersDictionary.Add("tools", itemID + "_" + 1);
            ConnectionManager.Instance.SentLevelInfoRequest(queryParametersDictionary);
        }
        else if (_itemType == ItemType.FiveMoreSteps || _itemType == ItemType.ResurrectionInGame)
        {
            // These items are applied in-game. Any other item type consumes nothing here, yet the
            // panel is still hidden below.
            itemStateDate.useInGame = true;
            GameManager.Instance().ItemSystem.UseItem(_itemType, itemStateDate);
        }
        PanelController.HidePanel(UIPanelEnum.SureUsePanel);
    }

    private void FullEnergyTips()
    {
        exceptionTran.setExceptionLabel(Language.Get("SureUsePanel.Label.FullEnergy"));
        PlayException(exceptionTran.transform);
    }

    private void CloseHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        ConditionManager.Instance.inUsingItem = false;

        PanelController.HidePanel(UIPanelEnum.SureUsePanel);
        // Cancelling a step or resurrection item outside the backpack and level info contexts ends
        // the game directly instead of returning to play.
        if (_parentPanel != UIPanelEnum.BackpackPanel && _parentPanel != UIPanelEnum.LevelInfoPanel)
        {
            if (_itemType == ItemType.FiveMoreSteps || _itemType == ItemType.ResurrectionInGame)
            {
                ConditionManager.Instance.EndGameDirectly(false);
            }
        }
    }
}
