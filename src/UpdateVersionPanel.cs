/*
 * A version prompt. Open compares the locally saved version with the server's current version and
 * picks the description text from the result. Closing hides the panel and shows the map, naming
 * this panel as the map's parent.
 */
using UnityEngine;

public class UpdateVersionPanel : GameBasePanel
{
    public Transform _closeButton;
    public Transform _updateButton;
    public TextMeshProController _descriptionLabel;

    protected override void Awake()
    {
        base.Awake();

        UIEventListener.Get(_updateButton.gameObject).onClick += UpdateHandle;
        UIEventListener.Get(_closeButton.gameObject).onClick += CloseHandle;        
    }

    public override void Open(WindowInfo info)
    {
        base.Open(info);

        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));

        string applicationVersion = EasySaveManager.LoadCommonString(FileEnum.CommonInfo.ToString(), "Version");
        string mysqlVersion       = ConnectionManager.Instance.currentVersion;

        string[] pcVersion    = applicationVersion.Split('.');
        string[] mysqlVersion1 = mysqlVersion.Split('.');

        // Only the part before the first '.' is compared. Local "1.4.2" against server "2.0.0"
        // gives "1" vs "2" and the must-update text; "1.4.2" against "1.5.0" gives the need-update
        // text. Both texts are formatted with the server version.
        if (pcVersion[0] != mysqlVersion1[0])
        {
            _descriptionLabel.text = Language.Get<string>("UpdateVersionPanel.Label.MustDescription", mysqlVersion);
        }
        else
        {
            _descriptionLabel.text = Language.Get<string>("UpdateVersionPanel.Label.NeedDescription", mysqlVersion);
        }
    }

    void UpdateHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
    }

    void CloseHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));

        PanelController.HidePanel(UIPanelEnum.UpdateVersionPanel);

        WindowInfo info      = new WindowInfo();
                   info.parentPanel = UIPanelEnum.UpdateVersionPanel;

        PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);
    }
}
