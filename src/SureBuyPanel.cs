/*
 * Confirms one purchase. Open fills the labels and picture from ItemSystem data for the item type
 * or coin pack named in the WindowInfo, and BuyHandle carries the purchase out. Items are paid
 * from the player's coin balance and then granted, with follow-up steps that depend on both the
 * item type and the parent panel, such as starting a level or notifying other panels. Coin packs
 * go through StoreManager and finish in a callback. _parentPanel and _discernPanel, set in Open,
 * decide which panels BuyHandle and CloseHandle show or hide afterwards.
 */
using System.Collections.Generic;
using MessageID;
using UnityEngine;
using SoomlaWorld;
public class SureBuyPanel : GameBasePanel
{
    public TextMeshProController _noLivesLabel;
    public TextMeshProController _nameLabel;
    public TextMeshProController _desLabel;
    public TextMeshProController _itemPriceLabel;
    public TextMeshProController _coinPriceLabel;
    public TextMeshProController _itemQuantityLabel;
    public TextMeshProController _coinOwnLabel;

    public UISprite _coinBG;
    public UITexture _texture;
    public Transform _buyButton;
    public Transform _closeButton;

    public ExceptionTran exceptionTran;

    private UIPanelEnum _parentPanel;
    private UIPanelEnum _discernPanel;

    /// <summary>
    /// Level id, set only when the dialog is opened from LevelInfoPanel; it is used to start that
    /// level after buying FiveMoreLife there.
    /// </summary>
    private string _currentID;

    /// <summary>
    /// Only the fields for the current shop type are refreshed in Open, and the other type's fields
    /// keep their values from an earlier opening.
    /// </summary>
    private ItemType _itemType;
    private ItemProperty _itemData;
    private CoinName _coinType;
    private CoinProperty _coinData;

    private ShopTypeEnum _shopTypeEnum;

    /// <summary>
    /// Name label positions: y 110 when the no-lives label is shown, y 145 otherwise.
    /// </summary>
    private Vector3 _upPos = new Vector3(0, 145, 0);
    private Vector3 _downPos = new Vector3(0, 110, 0);

    #region unity
    protected override void Awake()
    {
        base.Awake();

        UIEventListener.Get(_buyButton.gameObject).onClick += BuyHandle;
        UIEventListener.Get(_closeButton.gameObject).onClick += CloseHandle;

    }

    public override void Open(WindowInfo info)
    {
        base.Open(info);
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));
        TileGameManager.Instance.gameStateEnum = GameStateEnum.CantMoveTiles;
        _parentPanel = info.parentPanel;
         _discernPanel = info.discernPanel;
        // For any other parent, _currentID keeps its value from an earlier opening.
        if (_parentPanel == UIPanelEnum.LevelInfoPanel)
        {
            _currentID = info.id;
        }
        // The balance is reread on every opening.
        _coinOwnLabel.text = GameManager.Instance().ItemSystem.GetAllCoin().ToString();
        _shopTypeEnum = info.shopTypeEnum;
        if (_shopTypeEnum == ShopTypeEnum.Item)
        {
            _coinBG.enabled = true;
            _itemPriceLabel.IsOpen = true;
            _coinPriceLabel.IsOpen = false;
            _itemType = info.itemType;
            _itemData = GameManager.Instance().ItemSystem.GetItemDataByType(_itemType);
            _itemPriceLabel.text =Language.Get<int>("ShopPanel.Label.ItemPriceLabel",_itemData.price);
            _desLabel.text = Language.Get(_itemData.description);
            _texture.mainTexture = ConfigContext.Instance.GetTexture2D(_itemData.texture);
            _nameLabel.text = Language.Get(_itemData.name);
            // The no-lives line shows only for the two life items, and only when the dialog is
            // opened from LoseTipsPanel or LevelInfoPanel; the name then drops from y 145 to y
            // 110.
            if (_itemType == ItemType.FiveMoreLife || _itemType == ItemType.TwityNineMoreLife) 
            {
                if (_parentPanel == UIPanelEnum.LoseTipsPanel || _parentPanel == UIPanelEnum.LevelInfoPanel)
                {
                    _noLivesLabel.IsOpen = true;
                    _nameLabel.transform.localPosition = _downPos;
                }
                else 
                {
                    _noLivesLabel.IsOpen = false;
                    _nameLabel.transform.localPosition = _upPos;
                }
            }
            else
            {
                _noLivesLabel.IsOpen = false;
                _nameLabel.transform.localPosition = _upPos;
            }
          
            _itemQuantityLabel.IsOpen = true;
            // A quantity of 3 shows "x3", and a quantity of 1 or less shows nothing.
            if(_itemData.conbinQuantity>1)
            {
                _itemQuantityLabel.text = "x" + _itemData.conbinQuantity;
            }
            else 
            {
                _itemQuantityLabel.text = string.Empty;
            }
        }
        else if (_shopTypeEnum == ShopTypeEnum.Coin)
        {
            _coinBG.enabled = false;
            _itemPriceLabel.IsOpen = false;
            _coinPriceLabel.IsOpen = true;
            _noLivesLabel.IsOpen = false;
            _nameLabel.transform.localPosition = _upPos;
            _coinType = info.coinType;
            _itemQuantityLabel.IsOpen = false;
            _coinData = GameManager.Instance().ItemSystem.GetCoinDataByType(_coinType);
            // The name and the description both quote addCount, and the price is formatted as a
            // float.
            _nameLabel.text = Language.Get<int>("SureBuyPanel.Label.AddCoinLabel",_coinData.addCount);

            _desLabel.text = Language.Get<int>("SureBuyPanel.Label.BuyCoinLabel",_coinData.addCount);
            _coinPriceLabel.text = Language.Get<float>("ShopPanel.Label.CoinPriceLabel",_coinData.price);
            _texture.mainTexture = ConfigContext.Instance.GetTexture2D(_coinData.texture);
        }
    }

    #endregion
    #region function
    private void BuyHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        if (_shopTypeEnum == ShopTypeEnum.Item)
        {
            // Equal funds pass: a price of 100 with a balance of 100 leaves 0, while a balance of
            // 99 goes to the buy-coin prompt.
            int currentCoin = _itemData.price;
            int playerCoin = GameManager.Instance().ItemSystem.GetAllCoin();
            
            if (playerCoin >= currentCoin)
            {
                GameManager.Instance().ItemSystem.RemoveCoin(currentCoin);
                NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateCoinLabel,null);
            }
            else
            {
                // The prompt's parent depends on where this dialog came from. MenuPanel in either
                // field forwards MenuPanel as both fields, LoseTipsPanel forwards itself, and any
                // other parent is hidden while SureBuyPanel stays the prompt's parent.
                WindowInfo info = new WindowInfo();
                info.parentPanel = UIPanelEnum.SureBuyPanel;
                if (_parentPanel == UIPanelEnum.MenuPanel || _discernPanel == UIPanelEnum.MenuPanel)
                {
                    info.parentPanel = UIPanelEnum.MenuPanel;
                    info.discernPanel = UIPanelEnum.MenuPanel;
                }
                else if (_parentPanel ==  UIPanelEnum.LoseTipsPanel)
                { 
                    info.parentPanel = UIPanelEnum.LoseTipsPanel;
                }
                else 
                {
                    PanelController.HidePanel(_parentPanel);
                }
                info.shopTypeEnum = ShopTypeEnum.Coin;
                PanelController.DisplayPanel(UIPanelEnum.TipsforBuyCoinPanel, info);
                PanelController.HidePanel(UIPanelEnum.SureBuyPanel);
                // This returns before any item is granted.
                return;
            }
            if (_itemType == ItemType.FiveMoreLife)
            {
                // From level info, the bought lives are added and used at once, five energy is
                // removed and the level scene is loaded; for level id "12" that scene is "Lv_12".
                if (_parentPanel == UIPanelEnum.LevelInfoPanel)
                {
                    ConfigContext.Instance.gameLevelData.curPlayID = _currentID;
                    TileGameManager.Instance.currentID = _currentID;
                    GameManager.Instance().ItemSystem.AddItem(_itemType,_itemData.conbinQuantity);
                    ItemStateDate itemState = new ItemStateDate();
                    itemState.useInGame = false;
                    GameManager.Instance().ItemSystem.UseItem(_itemType,itemState);
                    GameManager.Instance().EnergySystem.RemoveEnergy(5);
                    // The refill countdown is started only if it is not already running; its start
                    // time is saved locally and sent through ConnectionManager.
                    if (!GameManager.Instance().EnergySystem.inCountingDownEnergy)
                    {
                        // Math.Truncate drops the fraction before the int cast, so 1500.7 becomes
                        // 1500.
                        int currentTime = (int)System.Math.Truncate(DateUtil.GetTimeStamp());
                        EasySaveManager.SaveInt(currentTime,ConnectionManager.Instance.Account,FileEnum.PlayerInfo.ToString(),"LastTime");
                        GameManager.Instance().EnergySystem.CountDownEnergy();
                        Dictionary<string, string> parmDic = new Dictionary<string, string>();
                        parmDic.Add(ParmEnum.energy_time.ToString(), currentTime.ToString());
                        ConnectionManager.Instance.SentEnergyTimeRequest(parmDic);
                    }
                    Loader.LoadScene("Lv_" + _currentID);
                }
                else if (_parentPanel == UIPanelEnum.ShopPanel)
                {
                    // From the shop the lives are only added, not used.
                    GameManager.Instance().ItemSystem.AddItem(_itemType,_itemData.conbinQuantity) ;
                }
                else if (_parentPanel == UIPanelEnum.BackpackPanel)
                {
                    GameManager.Instance().ItemSystem.AddItem(_itemType,_itemData.conbinQuantity);
                    NotifyUtil.SendNotifyToUI(UIMessageEnum.OnBackpackGameItem,_itemType);
                }
                else if (_parentPanel == UIPanelEnum.LoseTipsPanel) 
                {
                    // These are the same steps as in the LevelInfoPanel branch, except that the
                    // item list is cleared and the level in TileGameManager.currentID is reloaded.
                    GameManager.Instance().ItemSystem.AddItem(_itemType,_itemData.conbinQuantity);
                    ItemStateDate itemState = new ItemStateDate();
                    itemState.useInGame = false;
                    GameManager.Instance().ItemSystem.UseItem(_itemType, itemState);
                    GameManager.Instance().EnergySystem.RemoveEnergy(5);
                    if (!GameManager.Instance().EnergySystem.inCountingDownEnergy)
                    {
                        int currentTime = (int)System.Math.Truncate(DateUtil.GetTimeStamp());
                        EasySaveManager.SaveInt(currentTime, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime");
                        GameManager.Instance().EnergySystem.CountDownEnergy();
                        Dictionary<string, string> parmDic = new Dictionary<string, string>();
                        parmDic.Add(ParmEnum.energy_time.ToString(), currentTime.ToString());
                        ConnectionManager.Instance.SentEnergyTimeRequest(parmDic);
                    }
                    TileGameManager.Instance.itemDataList.Clear();
                    Loader.LoadScene("Lv_" + TileGameManager.Instance.currentID);
                }
            }
            else if (_itemType == ItemType.TwityNineMoreLife)
            {
                GameManager.Instance().ItemSystem.AddItem(_itemType,_itemData.conbinQuantity);
                // Only a purchase from the backpack sends a notification.
                if(_parentPanel == UIPanelEnum.BackpackPanel)
                {
                    NotifyUtil.SendNotifyToUI(UIMessageEnum.OnBackpackGameItem,_itemType);
                }
            }
            else if (_itemType == ItemType.Hammer || _itemType == ItemType.HorizontalMagicStick
                || _itemType == ItemType.VerticalMagicStick || _itemType == ItemType.CrossMagicStick
                || _itemType == ItemType.SwappingItem || _itemType == ItemType.FiveMoreSteps || _itemType == ItemType.ResurrectionInGame)
            {
                GameManager.Instance().ItemSystem.AddItem(_itemType, _itemData.conbinQuantity);

                // A shop opened inside a level scene, one whose name contains "Lv", sends
                // OnRefreshGameItem.
                if(_parentPanel == UIPanelEnum.ShopPanel && Application.loadedLevelName.Contains("Lv"))
                {
                    NotifyUtil.SendNotifyToUI(UIMessageEnum.OnRefreshGameItem, _itemType);
                }
                if (_parentPanel == UIPanelEnum.MenuPanel)
                {
                    NotifyUtil.SendNotifyToUI(UIMessageEnum.OnRefreshGameItem,_itemType);
                }
                else if(_parentPanel == UIPanelEnum.BackpackPanel)
                {
                    NotifyUtil.SendNotifyToUI(UIMessageEnum.OnBackpackGameItem,_itemType);
                }
            }
            else if (_itemType == ItemType.EnergyBallFiveDestroyer || _itemType == ItemType.RandomDestroyer || _itemType == ItemType.RaiseTenPerDestroyer) 
            {
                GameManager.Instance().ItemSystem.AddItem(_itemType, _itemData.conbinQuantity);
                // From level info, the map panel is shown and OnRefreshDestroyerItem is sent.
                if (_parentPanel == UIPanelEnum.LevelInfoPanel)
                {
                    WindowInfo info = new WindowInfo();
                    info.parentPanel = UIPanelEnum.LevelInfoPanel;
                    PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);
                    NotifyUtil.SendNotifyToUI(UIMessageEnum.OnRefreshDestroyerItem,_itemType);
                }
                else if (_parentPanel == UIPanelEnum.BackpackPanel) 
                {
                    NotifyUtil.SendNotifyToUI(UIMessageEnum.OnBackpackGameItem, _itemType);
                }
            }

            // This is reached only after a paid item purchase; a _discernPanel of MenuPanel,
            // forwarded by ShopPanel, closes the shop too.
            PanelController.HidePanel(UIPanelEnum.SureBuyPanel);
            if (_discernPanel == UIPanelEnum.MenuPanel) 
            {
                PanelController.HidePanel(UIPanelEnum.ShopPanel);
            }
        }
        else if (_shopTypeEnum == ShopTypeEnum.Coin)
        {
            // A coin name with no case leaves ProductEnum.None, which is still passed to
            // PurchaseItem.
            ProductEnum productEnum = ProductEnum.None;
            switch (_coinData.name)
            {
                case CoinName.coins:
                    productEnum = ProductEnum.Coins;
                    break;
                case CoinName.lotsOfCoins:
                    productEnum = ProductEnum.LotsOfCoins;
                    break;
                case CoinName.bagOfCoins:
                    productEnum = ProductEnum.BagOfCoins;
                    break;
                case CoinName.chestOfCoins:
                    productEnum = ProductEnum.ChestOfCoins;
                    break;
                default:
                    break;
            }
            // The result arrives in a callback; only PURCHASED and FAILED lead to any action, so
            // any other result leaves this dialog open.
            StoreManager.GetInstance().PurchaseItem(productEnum, delegate(PurchaseResultData result)
                {
                    switch (result.result)
                    {
                        case PurchaseResultEnum.PURCHASED:
                            // The store has granted the coins; the window closes only once paid.
                            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateCoinLabel, null);
                            PanelController.HidePanel(UIPanelEnum.SureBuyPanel);
                            // _discernPanel is read when the store answers, not when the buy
                            // button was pressed.
                            if (_discernPanel == UIPanelEnum.MenuPanel)
                            {
                                PanelController.HidePanel(UIPanelEnum.ShopPanel);
                            }
                            break;
                        case PurchaseResultEnum.FAILED:
                            OnBuyCoinFailed();
                            break;
                        default:
                            break;
                    }
                });
        }
    }

    private void CloseHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        PanelController.HidePanel(UIPanelEnum.SureBuyPanel);
        // Closing a FiveMoreLife offer from level info also hides that panel and clears the item
        // list before showing the map; any other LevelInfoPanel case shows the map without hiding
        // it.
        if (_itemType == ItemType.FiveMoreLife && _parentPanel == UIPanelEnum.LevelInfoPanel)
        {
            PanelController.HidePanel(_parentPanel);
            TileGameManager.Instance.itemDataList.Clear();
            WindowInfo info = new WindowInfo();
            info.parentPanel = UIPanelEnum.SureBuyPanel;
            PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);
        }
        else if (_parentPanel == UIPanelEnum.LevelInfoPanel)
        {
            WindowInfo info = new WindowInfo();
            info.parentPanel = UIPanelEnum.SureBuyPanel;
            PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);
        }
    }

    private void OnBuyCoinFailed() 
    {
        // A failed store purchase shows the localized need-network message.
        exceptionTran.setExceptionLabel(Language.Get("MapPanel.Label.NeedNetwork"));
        PlayException(exceptionTran.transform);
    
    }
    #endregion

    public override void Close()
    {
        FreeTiles();
        base.Close();
    }
}
