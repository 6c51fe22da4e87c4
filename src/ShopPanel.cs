/*
 * Shows the shop window with two tabs, one grid of item entries and one of coin packs, and sends a
 * click on an entry to SureBuyPanel. Start builds both grids once from ItemSystem config. It then
 * uses a deferred callback to apply the selected tab and make the panel visible, since Awake
 * starts it at zero alpha. Open records which panel opened the shop, and that decides whether the
 * bag button shows and whether closing returns to the map. ItemHandle, CoinHandle and
 * SelectItemButton keep _shopTypeEnum and the active grid in step.
 */
using System.Collections.Generic;
using UnityEngine;
using MessageID;

public class ShopPanel : GameBasePanel
{
    public Transform _bagButton;
    public Transform _closeButton;

    public ImageButtonComponent _itemButton;
    public ImageButtonComponent _coinButton;
    public UIScrollView _propGroup;
    public UIPanel _shopPanel;

    public UIGrid _itemParentGrid;
    public UIGrid _coinParentGrid;

    /// <summary>
    /// Entries made by CreateItem and CreateCoin, one per config record; the offer-wall entry is
    /// not added to _coinList.
    /// </summary>
    private List<ItemComponent> _itemList;
    private List<CoinComponent> _coinList;

    /// <summary>
    /// These stay null when ItemSystem has not yet got the matching config, and CreateItem or
    /// CreateCoin then builds nothing.
    /// </summary>
    private List<ItemProperty> _itemData;
    private List<CoinProperty> _coinData;

    /// <summary>
    /// Selected tab; ItemHandle and CoinHandle return early when it already matches, so it must
    /// differ for their grid switch to run.
    /// </summary>
    private ShopTypeEnum _shopTypeEnum;

    /// <summary>
    /// Panel that opened the shop; MenuPanel, FailureReasonPanel and LoseTipsPanel hide the bag
    /// button in Open and stop CloseHandle from showing the map.
    /// </summary>
    private UIPanelEnum _parentPanel;
    /// <summary>
    /// Forwarded to SureBuyPanel only when it is MenuPanel, so that a finished purchase there also
    /// hides this shop.
    /// </summary>
    private UIPanelEnum _discernPanel;
    private float moveTime = 0.2f;
    #region unity

    protected override void Awake()
    {
        base.Awake();
        _itemList = new List<ItemComponent>();
        _coinList = new List<CoinComponent>();

        if (_shopPanel == null)
        {
            _shopPanel = GetComponent<UIPanel>();
        }
        // The panel stays hidden until the deferred callback in Start sets alpha to 1, so the
        // grids are not seen before the tab is chosen.
        _shopPanel.alpha = 0f;
        // The offer wall is preloaded only when online and enabled in config, while CreateCoin
        // adds its entry on the config toggle alone.
        if (ConnectionCenter.GetInstance().isOnline && GameConfigManager.Instance.toggleOfferwall)
        {
            AdvertisementManager.GetInstance().LoadOfferWall();
        }
        UIEventListener.Get(_bagButton.gameObject).onClick += BagHandle;
        UIEventListener.Get(_closeButton.gameObject).onClick += CloseHandle;

        UIEventListener.Get(_itemButton.gameObject).onClick += ItemHandle;
        UIEventListener.Get(_coinButton.gameObject).onClick += CoinHandle;
    }

    public override void Open(WindowInfo info)
    {
        base.Open(info);
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));
        TileGameManager.Instance.gameStateEnum = GameStateEnum.CantMoveTiles;
        _parentPanel = info.parentPanel;
        _discernPanel = info.discernPanel;

        if ( _parentPanel == UIPanelEnum.MenuPanel || _parentPanel == UIPanelEnum.FailureReasonPanel || _parentPanel == UIPanelEnum.LoseTipsPanel)
        {
            WidgetEnable(_bagButton.transform, false);
        }
        else
        {
            WidgetEnable(_bagButton.transform, true);
        }
        // Reset to Item first: CoinHandle returns at once when the type is already Coin, so a shop
        // reopened on the coin tab would otherwise keep the item grid that SelectItemButton(true)
        // just showed.
        _shopTypeEnum = ShopTypeEnum.Item;
        SelectItemButton(true);
        if (info.shopTypeEnum == ShopTypeEnum.Coin)
        {
            // Passing the panel's own gameObject marks this as a switch made in code, so
            // CoinHandle plays no button sound.
            CoinHandle(gameObject);
        }
    }

    protected override void Start()
    {
        base.Start();
        // Config may not be loaded yet, and the data lists then stay null.
        if (GameManager.Instance().ItemSystem.HasGetItemConfig())
        {
            _itemData = GameManager.Instance().ItemSystem.GetItemPropertyList();
        }
        if (GameManager.Instance().ItemSystem.HasGetCoinConfig())
        {
            _coinData = GameManager.Instance().ItemSystem.GetCoinPropertyList();
        }

        // Both grids are made active here; the deferred callback below turns off whichever one is
        // not selected.
        _itemParentGrid.gameObject.SetActive(true);
        _coinParentGrid.gameObject.SetActive(true);
        _propGroup.ResetPosition();

        // The callback reads _shopTypeEnum when it runs, so a tab chosen by Open or a click in
        // between is the one shown.
        ScheduledTaskManager.main.WaitForFrame(0).Then(delegate
        {
            if (_shopTypeEnum == ShopTypeEnum.Item)
            {
                SelectItemButton(true);
            }
            else if (_shopTypeEnum == ShopTypeEnum.Coin)
            {
                SelectItemButton(false);
            }
            _shopPanel.alpha = 1f;
        });

        CreateItem();
        CreateCoin();
    }
    #endregion

    #region function

    private void ItemHandle(GameObject go)//道具按钮
    {
        if (_shopTypeEnum == ShopTypeEnum.Item) 
        {
            return;
        }
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        _shopTypeEnum = ShopTypeEnum.Item;
       
        SelectItemButton(true);
        _propGroup.ResetPosition();
    }

    private void CoinHandle(GameObject go)//金币按钮
    {
        if (_shopTypeEnum == ShopTypeEnum.Coin)
        {
            return;
        }
        // Open calls this with the panel's own gameObject, which skips the sound; a real click
        // passes the button object.
        if (go != gameObject) 
        {
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        }
        _shopTypeEnum = ShopTypeEnum.Coin;
        
        SelectItemButton(false);
        _propGroup.ResetPosition();
    }

    private void BagHandle(GameObject go)//背包按钮
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        // Both grids are put back under the scroll view before it is reset and the shop hidden.
        _coinParentGrid.transform.parent = _propGroup.transform;
        _itemParentGrid.transform.parent = _propGroup.transform;
        _propGroup.ResetPosition();

        PanelController.HidePanel(UIPanelEnum.ShopPanel);
        WindowInfo info = new WindowInfo();
        // The backpack is told that the shop opened it.
        info.parentPanel =UIPanelEnum.ShopPanel;
        PanelController.DisplayPanel(UIPanelEnum.BackpackPanel,info);
    }

    private void CloseHandle(GameObject go)//关闭按钮
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        _propGroup.ResetPosition();
        PanelController.HidePanel(UIPanelEnum.ShopPanel);
        // These are the same three parents that hide the bag button: for them closing only hides
        // the shop, and for any other parent the map panel is shown.
        if (_parentPanel == UIPanelEnum.MenuPanel || _parentPanel == UIPanelEnum.FailureReasonPanel || _parentPanel == UIPanelEnum.LoseTipsPanel)
        {
           
        }
        else 
        {
            WindowInfo info  = new WindowInfo();
            info.parentPanel = UIPanelEnum.ShopPanel;
            PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);
        }
    }

    /// <summary>
    /// 创建道具
    /// </summary>
    private void CreateItem()
    {
       // Nothing is built when the config was missing or empty.
       if (_itemData == null || _itemData.Count <= 0) 
       {
           return;
       }

       Transform assetObj = GameObjectUtil.LoadGameObject("Component/ItemComponent");
       for (int i = 0; i < _itemData.Count;i++ )
       {

           GameObject itemTran = GameObjectUtil.InstantiateObject(assetObj).gameObject;
           ItemComponent itemComponent = itemTran.GetComponent<ItemComponent>();

           // Setting transform.parent keeps the world transform, so the local scale is reset to
           // one to match the grid.
           itemComponent.transform.parent = _itemParentGrid.transform;
           itemComponent.transform.localScale = Vector3.one;
           // Names run ItemComponent0, ItemComponent1 and so on, in config order.
           itemComponent.name = "ItemComponent" + i;
           itemComponent.SetLevelInfo(_itemData[i]);
           _itemList.Add(itemComponent);

           UIEventListener.Get(itemComponent.gameObject).onClick += ChooseItemHandle;
       }
       // The grid is laid out once, after all children are added.
       _itemParentGrid.Reposition();
    }
    /// <summary>
    /// 创建金币
    /// </summary>
    private void CreateCoin() 
    { 
        // This returns before the offer-wall entry too, so with no coin data neither is built.
        if (_coinData == null || _coinData.Count <= 0) 
        {
            return; 
        }
        Transform coinObj = GameObjectUtil.LoadGameObject("Component/CoinComponent");
        // The offer-wall entry takes CoinComponent0 and its click goes to OfferWall, not
        // ChooseCoinHandle. Coin packs start at 1, so three records with the toggle on give
        // CoinComponent0 to CoinComponent3, and with it off CoinComponent1 to CoinComponent3.
        if (GameConfigManager.Instance.toggleOfferwall) 
        {
            Transform tapJoyObj = GameObjectUtil.LoadGameObject("Component/TapJoyComponent");
            GameObject tapJoyTran = GameObjectUtil.InstantiateObject(tapJoyObj).gameObject;
            CoinComponent tapJoyComponent = tapJoyTran.GetComponent<CoinComponent>();

            tapJoyComponent.transform.parent = _coinParentGrid.transform;
            tapJoyComponent.transform.localScale = Vector3.one;
            tapJoyComponent.name = "CoinComponent0";

            UIEventListener.Get(tapJoyComponent.gameObject).onClick += OfferWall;

        }
        for (int i = 0; i < _coinData.Count; i++) 
        {
           
            GameObject coinTran = GameObjectUtil.InstantiateObject(coinObj).gameObject;
            CoinComponent coinComponent = coinTran.GetComponent<CoinComponent>();

            coinComponent.transform.parent = _coinParentGrid.transform;
            coinComponent.transform.localScale = Vector3.one;
            coinComponent.name = "CoinComponent" + (i + 1);
            coinComponent.SetCoinInfo(_coinData[i]);
            _coinList.Add(coinComponent);

            UIEventListener.Get(coinComponent.gameObject).onClick += ChooseCoinHandle;

        }
        _coinParentGrid.Reposition();
    }

    /// <summary>
    /// 选择物品
    /// </summary>
    /// <param name="go">被点击的物品</param>
    private void ChooseItemHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        ItemComponent itemComponent = go.GetComponent<ItemComponent>();
        // The clicked entry's id is mapped to an ItemType, which SureBuyPanel uses to look the
        // item data up again.
        int id = itemComponent.itemData.id;
        WindowInfo info = new WindowInfo();
        // Only MenuPanel is forwarded, and SureBuyPanel then hides this shop as well after a
        // purchase.
        if (_discernPanel == UIPanelEnum.MenuPanel)
        {
            info.discernPanel = UIPanelEnum.MenuPanel;
        }
        info.parentPanel = UIPanelEnum.ShopPanel;
		info.shopTypeEnum = ShopTypeEnum.Item;
        info.itemType = GameManager.Instance().ItemSystem.GetItemTypeByID(id);
        PanelController.DisplayPanel(UIPanelEnum.SureBuyPanel,info);
    }

    /// <summary>
    /// 选择金币
    /// </summary>
    /// <param name="go">被点击的金币</param>
    private void ChooseCoinHandle(GameObject go) 
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        CoinComponent coinComponent = go.GetComponent<CoinComponent>();
        int id = coinComponent.coinData.id;
        WindowInfo info = new WindowInfo();
        if (_discernPanel == UIPanelEnum.MenuPanel)
        {
            info.discernPanel = UIPanelEnum.MenuPanel;
        }
        info.parentPanel = UIPanelEnum.ShopPanel;
		info.shopTypeEnum = ShopTypeEnum.Coin;
        // The coin id is turned into a coin type the same way, and SureBuyPanel reloads the pack's
        // data from it.
        info.coinType = GameManager.Instance().ItemSystem.GetCoinTypeByID(id);
        PanelController.DisplayPanel(UIPanelEnum.SureBuyPanel, info);
    }

    //显示isOffwall
    private void OfferWall(GameObject go) 
    {
        AdvertisementManager.GetInstance().ShowOfferWall();
    }

    /// <summary>
    /// 选中物品或金币按钮
    /// </summary>
    /// <param name="isItem">TRUE为物品按钮FALSE位金币按钮</param>
    private void SelectItemButton(bool isItem)
    {
        // The two SelectButton flags are always set opposite to each other, as are the two grids'
        // active states; isItem true shows the item grid.
        _itemButton.SelectButton = !isItem;
        _coinButton.SelectButton = isItem;

        _itemParentGrid.gameObject.SetActive(isItem);
        _coinParentGrid.gameObject.SetActive(!isItem);
    }
    #endregion


    public override void Close()
    {
        FreeTiles();
        base.Close();
    }
}
