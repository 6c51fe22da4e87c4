/*
 * A coin-shortage prompt whose three buttons are wired in Awake. Open plays the window sound,
 * keeps the WindowInfo that opened the panel and, one frame later, puts the game into the
 * CantMoveTiles state. Close calls FreeTiles before the base close. Each handler hides this panel
 * first and then picks what to show next from the stored parentPanel.
 */
using UnityEngine;


/// <summary>
/// Shown when the player lacks coins. Yes opens the shop. No and close return to the map only when
/// the prompt came from BuyAreaPanel or from a SureBuyPanel that hid its map-side parent.
/// </summary>
public class TipsforBuyCoinPanel : GameBasePanel 
{    
    public Transform _yesButton;
    public Transform _noButton;
    public Transform _closeButton;

    private WindowInfo    _windowInfo;

    protected override void Awake()
    {
        base.Awake();

        UIEventListener.Get(_yesButton.gameObject).onClick += YesHandle;
        UIEventListener.Get(_noButton.gameObject).onClick += NoHandle;
        UIEventListener.Get(_closeButton.gameObject).onClick += CloseHandle;
    }

    public override void Open(WindowInfo info)
    {
        base.Open(info);

        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));

        // The handlers read parentPanel from this stored info, and YesHandle passes it on.
        _windowInfo = info;

        ScheduledTaskManager.main.WaitForFrame(1).Then(() => 
        {
            TileGameManager.Instance.gameStateEnum = GameStateEnum.CantMoveTiles;

            return;            
        });
    }

    void YesHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        
        PanelController.HidePanel(UIPanelEnum.TipsforBuyCoinPanel);

        // Passing the original WindowInfo lets the shop see the same parent panel that opened this
        // prompt.
        PanelController.DisplayPanel(UIPanelEnum.ShopPanel, _windowInfo);        
    }

    void NoHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));

        PanelController.HidePanel(UIPanelEnum.TipsforBuyCoinPanel);

        // The map opened here is told that this panel is its parent. For a FailureReasonPanel
        // parent, or any other parent, nothing opens after the hide.
        if (_windowInfo.parentPanel == UIPanelEnum.BuyAreaPanel || _windowInfo.parentPanel == UIPanelEnum.SureBuyPanel)
        {
            WindowInfo info      = new WindowInfo();
                       info.parentPanel = UIPanelEnum.TipsforBuyCoinPanel;

            PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);
        }
        else if(_windowInfo.parentPanel == UIPanelEnum.FailureReasonPanel)
        {
        
        }
    }

    void CloseHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));

        PanelController.HidePanel(UIPanelEnum.TipsforBuyCoinPanel);

        // Same routing as NoHandle, so the close and no buttons behave the same way.
        if (_windowInfo.parentPanel == UIPanelEnum.BuyAreaPanel || _windowInfo.parentPanel == UIPanelEnum.SureBuyPanel)
        {
            WindowInfo info      = new WindowInfo();
                       info.parentPanel = UIPanelEnum.TipsforBuyCoinPanel;

            PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);
        }
        else if(_windowInfo.parentPanel == UIPanelEnum.FailureReasonPanel)
        {
            
        }
    }

    public override void Close()
    {
        FreeTiles();

        base.Close();
    }
}
