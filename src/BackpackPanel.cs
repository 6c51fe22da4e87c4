/*
 * Backpack window: it wires its three buttons once, fills the item component from the item system
 * on its first Start, and on each Open shows the coin total and then refreshes and sorts the items
 * a step later. The shop, more and close buttons each hide this panel before showing the next one,
 * and each passes BackpackPanel as the parent. Only the more button asks the shop for its coin
 * page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackpackPanel : GameBasePanel{
	
	public Transform _shopButton;
	
	public Transform _moreButton;
	
	public Transform _closeButton;
	
	public Transform _propGroup;
	
	public TextMeshProController _coinLabel;

    public BackpackComponent _backpackComponent;

    private List<ItemProperty> _itemPropertyList;

	protected override void Awake()
	{
		base.Awake();
        // Starts empty so that Start still has a list to pass when the item config has not been
        // loaded.
        _itemPropertyList = new List<ItemProperty>();
		UIEventListener.Get(_closeButton.gameObject).onClick += CloseHandle;
		UIEventListener.Get(_shopButton.gameObject).onClick += ShopHandle;
		UIEventListener.Get(_moreButton.gameObject).onClick += MoreHandle;

	}
	
	protected override void Start()
	{
		base.Start();
        if (GameManager.Instance().ItemSystem.HasGetItemConfig())
        {
            // The list comes from ItemSystem only when HasGetItemConfig is true, so
            // InitBackpackItem below may receive the empty list made in Awake.
            _itemPropertyList = GameManager.Instance().ItemSystem.GetItemPropertyList();
        }
        _backpackComponent.InitBackpackItem(_itemPropertyList);
	}
	
	public override void Open(WindowInfo info)
	{
		base.Open(info);
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));
		// The coin total is reread on every open, so coins spent while another panel was shown
		// appear here.
		_coinLabel.text = GameManager.Instance().ItemSystem.GetAllCoin().ToString();
        // WaitToRefesh is handed to Task, so the refresh and sort do not run inside Open itself.
        Task _task = new Task(WaitToRefesh(), true);

	}

    private IEnumerator WaitToRefesh()
    {
        // Yields once so that RefreshAllGameItem and ToSortItems run on a later step, after Open
        // has returned.
        yield return null;
        _backpackComponent.RefreshAllGameItem();
        _backpackComponent.ToSortItems();
    }
	
	
	private void ShopHandle(GameObject go)
	{
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		PanelController.HidePanel(UIPanelEnum.BackpackPanel);
        WindowInfo _info = new WindowInfo() { parentPanel = UIPanelEnum.BackpackPanel};
        PanelController.DisplayPanel(UIPanelEnum.ShopPanel, _info);
	}
	
	private void MoreHandle(GameObject go)
	{
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		PanelController.HidePanel(UIPanelEnum.BackpackPanel);
        // This matches ShopHandle except that shopTypeEnum is set to Coin, so the shop opens on
        // its coin page.
        WindowInfo _info = new WindowInfo() { parentPanel = UIPanelEnum.BackpackPanel, shopTypeEnum = ShopTypeEnum.Coin };
        PanelController.DisplayPanel(UIPanelEnum.ShopPanel, _info);
	}
	
	private void CloseHandle(GameObject go)
	{
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        PanelController.HidePanel(UIPanelEnum.BackpackPanel);
		WindowInfo _info = new WindowInfo(){ parentPanel = UIPanelEnum.BackpackPanel};
        PanelController.DisplayPanel(UIPanelEnum.MapPanel, _info);
	}

    /// <summary>
    /// Rereads the total from ItemSystem; its name matches UIMessageEnum.OnUpdateCoinLabel, which
    /// BuyAreaPanel sends after spending coins.
    /// </summary>
    private void OnUpdateCoinLabel()
    {
        _coinLabel.text = GameManager.Instance().ItemSystem.GetAllCoin().ToString();
    }
    private void OnBackpackGameItem(object obj)
    {
        _backpackComponent.RefreshGameItem(obj);
    }
}
