/*
 * Runs a slide-out settings panel. The music and sound buttons toggle SoundManager's mute state
 * and show its icon. The setting button slides _settingGroup 750 units along its top anchor. A
 * click or drag on the cancel area closes the open panel. The setting button's colliders are off
 * while the slide runs and come back in OpenSettingCollider; the cancel colliders come back only
 * if the panel ended up open.
 */
using UnityEngine;
using System.Collections;

public class SettingComponent : GameBaseComponent {
    #region Public Field
    public Transform _settingGroup;
    public Transform _musicButton;
    public Transform _soundButton;
    public Transform _notifyButton;
    public Transform _settingButton;
    public Transform _cancelButton;

    public UISprite _settingButtonSprite;

    public UISprite _musicMute;
    public UISprite _soundMute;

    /// <summary>
    /// True while the panel is open or opening; SettingHandle flips it before starting the slide.
    /// </summary>
    private bool setting = false;
    #endregion

    private void Start()
    {
        _soundMute.enabled = SoundManager.IsSFXMuted();
        _musicMute.enabled = SoundManager.IsMusicMuted();

        UIEventListener.Get(_notifyButton.gameObject).onClick += Notify;
        UIEventListener.Get(_musicButton.gameObject).onClick += ToggleMusic;
        UIEventListener.Get(_soundButton.gameObject).onClick += ToggleSFX;
        UIEventListener.Get(_settingButton.gameObject).onClick += SettingHandle;
        UIEventListener.Get(_cancelButton.gameObject).onClick += CancelHandle;
        UIEventListener.Get(_cancelButton.gameObject).onDrag += CancelHandle;
    }

    #region Events
    void Notify(GameObject go)
    {
    }
    void ToggleMusic(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        // The mute icon shows whatever MuteMusic returns after toggling.
        _musicMute.enabled = SoundManager.MuteMusic();
    }
    void ToggleSFX(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        _soundMute.enabled = SoundManager.MuteSFX();
    }
    #endregion
    #region Methods
    void CancelHandle(GameObject go)
    {
        if (setting)
        {
            SettingHandle(null);
        }
    }
    /// <summary>
    /// A drag overload, so dragging across the cancel area closes the panel just as a click does.
    /// </summary>
    void CancelHandle(GameObject go, Vector2 delta)
    {
        if (setting)
        {
            SettingHandle(null);
        }
    }

    void ColliderEnable(Transform rootObj, bool enable)
    {
        if (rootObj == null)
        {
            return;
        }
        Collider[] colliders = rootObj.GetComponentsInChildren<Collider>();
        foreach(Collider c in colliders)
        {
            c.enabled = enable;
        }
    }

      /// <summary>
      /// Closing turns off the cancel colliders at once. Opening leaves them off until the tween
      /// completes, so the cancel area can't close a panel that is still sliding in.
      /// </summary>
      void SettingHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        CurveInfo curve;
        curve = new CurveInfo();
        curve.tranObj = _settingGroup;
        curve.delayObj = 0.1f;
        curve.timeObj = 0.4f;
        if (setting)
        {
            setting = false;
            _settingButtonSprite.spriteName = "Pic_126";
            ColliderEnable(_cancelButton, false);
            SettingAnimation(curve, -750f);
        }
        else
        {
            setting = true;
            _settingButtonSprite.spriteName = "Pic_127";
            SettingAnimation(curve, 750f);
        }
    }
    void OpenSettingCollider()
    {
        ColliderEnable(_settingButton, true);
        if (setting)
        {
            ColliderEnable(_cancelButton, true);
        }
    }
    /// <summary>
    /// Tweens the top anchor's absolute value from its current value by b, e.g. 0 to 750 over 0.4
    /// seconds after a 0.1 second delay. The hashtable passes tranObj to the inherited
    /// UpdateTopValue, and the setting button's colliders stay off until completion.
    /// </summary>
    protected  void SettingAnimation(CurveInfo _info, float b)
    {
        ColliderEnable(_settingButton, false);
        Hashtable tweenHashTable = new Hashtable();
        tweenHashTable.Add("tranObj", _info.tranObj);
        float value = _info.tranObj.GetComponent<UIWidget>().topAnchor.absolute;
        LeanTween.value(_info.tranObj.gameObject, UpdateTopValue, value, value + b, _info.timeObj)
        .setOnUpdateParam(tweenHashTable).setEase(LeanTweenType.easeInOutCirc).setDelay(_info.delayObj).setOnComplete(OpenSettingCollider);
    }
    #endregion
}
