/*
 * Simple panel that plays the window sound on open; on close it hides itself and shows MapPanel,
 * with ClearancePanel given as the parent.
 */
using UnityEngine;

public class ClearancePanel : GameBasePanel {

	public Transform _closeButton;
	
	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(_closeButton.gameObject).onClick += CloseHandle;
	}
	
	public override void Open(WindowInfo info)
	{
		base.Open(info);
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));
	}

	private void CloseHandle(GameObject go)
	{
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        PanelController.HidePanel(UIPanelEnum.ClearancePanel);
		WindowInfo info = new WindowInfo();
        info.parentPanel = UIPanelEnum.ClearancePanel;
        PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);
	}
}
