/*
 * Purchase dialog for a locked map area: Open records which area and cloud lock came from the map
 * and shows the stars owned and still needed, and the buy button spends a fixed 8 coins. With too
 * few coins it hides itself and shows the coin tip panel, and nothing is spent. Otherwise it
 * removes the coins and tells the UI to update the coin label and open the cloud. It then returns
 * to the map and sends the area lock data as an area_lock request.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyAreaPanel : GameBasePanel {
	
	public Transform _buyButton;
	
	public Transform _closeButton;
	
	public TextMeshProController _needStarsLabel;
	
	public TextMeshProController _starsOwnLabel;
	
	private CloudLock _cloudLock;
	
	private string _currentID;
	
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
        // Only an open from MapPanel sets the area id, cloud lock and labels; an open from any
        // other parent keeps the values from the previous open.
        if(info.parentPanel == UIPanelEnum.MapPanel)
        {
            _currentID = info.id;
            _cloudLock = info.cloudLock;
            int _currentStars = ConfigContext.Instance.GetCurrentStarsSum();
			int _targetStars = ConfigContext.Instance.GetTargetStars();
			_starsOwnLabel.text = Language.Get("MapPanel.Label.stars", _currentStars, _targetStars);
			// Stars still needed is target minus owned; for example, a target of 30 with 22 owned
			// shows 8.
			_needStarsLabel.text = Language.Get<int>("BuyAreaPanel.Label.needStars", (_targetStars - _currentStars));
        }

	}
	
	private void BuyHandle(GameObject go)
	{
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		int needCoin = 8;
		int haveCoin = GameManager.Instance().ItemSystem.GetAllCoin();
		// Example: with 5 coins against the price of 8, the player is sent to TipsforBuyCoinPanel
		// with the coin shop type, and no coins are removed.
		if (haveCoin < needCoin)
		{
            PanelController.HidePanel(UIPanelEnum.BuyAreaPanel);
            WindowInfo _windowInfo = new WindowInfo() { parentPanel = UIPanelEnum.BuyAreaPanel, shopTypeEnum = ShopTypeEnum.Coin };
            PanelController.DisplayPanel(UIPanelEnum.TipsforBuyCoinPanel, _windowInfo);

		}
		else
		{
            GameManager.Instance().ItemSystem.RemoveCoin(needCoin);
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateCoinLabel, null);
			ConfigContext.Instance.OpenAreaByID(_currentID);
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnOpenLockCloud, _cloudLock);
            PanelController.HidePanel(UIPanelEnum.BuyAreaPanel);
            WindowInfo _windowInfo = new WindowInfo() { parentPanel = UIPanelEnum.BuyAreaPanel};
            PanelController.DisplayPanel(UIPanelEnum.MapPanel, _windowInfo);
            Dictionary<string, string> _data = new Dictionary<string, string>();
            // The lock data is read only after OpenAreaByID has run for this area.
            _data.Add("area_lock", ConfigContext.Instance.GetAreaLockData());
            ConnectionManager.Instance.SentAreaLockRequest(_data);
		}
	}
	
	private void CloseHandle(GameObject go)
	{
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		WindowInfo info = new WindowInfo();
        info.parentPanel = UIPanelEnum.BuyAreaPanel;
        PanelController.HidePanel(UIPanelEnum.BuyAreaPanel);
        PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);
	}
	
	public override void Close()
	{
		base.Close();
	}
	
}
