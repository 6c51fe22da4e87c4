//-------------------------------------
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TouchScript.Hit;
using TouchScript.Gestures;
using TouchScript.Layers;

/// <summary>
/// Map-screen HUD. Awake wires the buttons, Open refreshes the lives, coins, stars and daily-gift
/// button, and Start plays the slide-in animations and checks the version and daily awards. The
/// settings group is a separate slide-out that only SettingHandle toggles.
/// </summary>
public class MapPanel : GameBasePanel {

	public Transform _buttonGroup;
	public Transform _shopButton;
	public Transform _backPackButton;
	public Transform _starButton;
	public Transform _dailyLoadButton;
	public Transform _settingGroup;
	public Transform _musicButton;
	public Transform _soundButton;
	public Transform _notifyButton;
	public Transform _settingButton;
	public Transform _cancelButton;
	public TextMeshProController _starLabel;
	public Transform _ownParent;
	public Transform _addCoinButton;
	public TextMeshProController _livesLabel;
	public TextMeshProController _timeToResumeLabel;
	public TextMeshProController _coinLabel;

	public UISprite _settingButtonSprite;
	public UISprite _musicMute;
	public UISprite _soundMute;

	/// <summary>
	/// True while the settings group is slid out. SettingHandle flips it, and the cancel handlers
	/// read it.
	/// </summary>
	private bool setting;
	/// <summary>
	/// Looked up once in Awake. Every later use assumes a BackGroundControl exists in the scene.
	/// </summary>
	private BackGroundControl _backGroundControl;
	//-------------------------------------
	protected override void Awake() {
		base.Awake();
		PlayerPrefs.SetInt("NotFirstInstall", 1);
		ConnectionManager.Instance.isConnecting = false;
		
		_backGroundControl = GameObjectUtil.FindObjectByType<BackGroundControl>();
		_soundMute.enabled = SoundManager.IsSFXMuted();
		_musicMute.enabled = SoundManager.IsMusicMuted();

		UIEventListener.Get(_shopButton.gameObject).onClick += ShopHandle;
		UIEventListener.Get(_backPackButton.gameObject).onClick += BackpackHandle;
		UIEventListener.Get(_starButton.gameObject).onClick += StarHandle;
		UIEventListener.Get(_dailyLoadButton.gameObject).onClick += DailyLoadHandle;
		UIEventListener.Get(_addCoinButton.gameObject).onClick += AddCoinHandle;
		UIEventListener.Get(_musicButton.gameObject).onClick += ToggleMusicHandle;
		UIEventListener.Get(_soundButton.gameObject).onClick += ToggleSFXHandle;
		UIEventListener.Get(_settingButton.gameObject).onClick += SettingHandle;
		UIEventListener.Get(_cancelButton.gameObject).onClick += CancelHandle;
		// Dragging on the cancel button closes the settings group too, through the overload that
		// takes the drag delta.
		UIEventListener.Get(_cancelButton.gameObject).onDrag += CancelHandle;
	

		// Checked 3 seconds after Awake. The ad shows only if interstitials are enabled in config,
		// the device is online and goToMapTimes is not zero.
		ScheduledTaskManager.main.WaitFor(3.0f).Then(() => {
			if(GameConfigManager.Instance.toggleInterstitial && ConnectionCenter.GetInstance().isOnline && TileGameManager.Instance.goToMapTimes != 0){
				AdvertisementManager.GetInstance().ShowInterstitialAd();
			}
		});

	}

	public override void Open(WindowInfo info) {
		base.Open(info);

		// The daily button pulses in a loop once the daily panel has been opened, the gift is
		// unclaimed and the server connected. If the gift is claimed or there is no server, the
		// loop is cancelled and the scale reset to one, because the pulse can stop mid-scale. When
		// neither case matches, the button keeps its current state.
		if (TileGameManager.Instance.openedDailyPanel && !TileGameManager.Instance.hasDailyGift && ConnectionManager.Instance.connectServerSuc){

			CurveInfo _info = new CurveInfo();
			_info.tranObj = _dailyLoadButton;
			_info.timeObj = 0.8f;
			_info.curveObj = CurveLibrary.Instance.curve02;
			PlayCurveLoop(_info);
		} else if(TileGameManager.Instance.hasDailyGift || !ConnectionManager.Instance.connectServerSuc){

			CancelPlayCurve(_dailyLoadButton.gameObject);
			_dailyLoadButton.localScale = Vector3.one;
		}
		_backGroundControl.UpdateLevelInfo(info);
		_livesLabel.text = GameManager.Instance().EnergySystem.GetCurrentEnergyCount().ToString();
		_coinLabel.text = GameManager.Instance().ItemSystem.GetAllCoin().ToString();
		OnUpdateStarLabel();

		// The rate prompt waits 10 frames after Open rather than running inside it.
		ScheduledTaskManager.main.WaitForFrame(10).Then(()=>{
			ShowRatePopUpWindow();
		});
	}


	/// <summary>
	/// 显示评价窗口
	/// </summary>
	private void ShowRatePopUpWindow() {
		// Prompts only if it was never marked used, rate-me is enabled, the device is online, and
		// the play count is a nonzero multiple of ratePopUpIteration. Because the count is reset
		// below, with an iteration of 5 the prompt returns each time five more plays have been
		// counted.
		if(ConfigContext.Instance.gameLevelData.ratePopUpUsed == 0 && GameConfigManager.Instance.toggleRateMe && ConnectionCenter.GetInstance().isOnline && ConfigContext.Instance.gameLevelData.gamePlayTimes != 0 && ConfigContext.Instance.gameLevelData.gamePlayTimes % ConnectionManager.Instance.ratePopUpIteration == 0) {
			
			String title = Language.Get("RatePopUpTitle");
			String contentText = Language.Get("RatePopUpContent");
			
			RateMeManager.GetInstance().RateMe(title, contentText, (_enum) => {
				
				switch (_enum) {
				
				case RateMeResultEnum.RATED: //已经评价过
					// Once set to 1, the first condition above blocks every later prompt; only
					// REMIND leaves the value at 0.
					ConfigContext.Instance.gameLevelData.ratePopUpUsed = 1;
					break;
					
				case RateMeResultEnum.REMIND: // 稍后
					ConfigContext.Instance.gameLevelData.ratePopUpUsed = 0;
					break;
					
				case RateMeResultEnum.DECLINED: //不再评价
					ConfigContext.Instance.gameLevelData.ratePopUpUsed = 1;
					break;
					
				default:
					break;
					
				}
				
			});
			
			// The count is reset as soon as the prompt is requested, not when the player answers,
			// so the count starts over after every prompt.
			ConfigContext.Instance.gameLevelData.gamePlayTimes = 0;
		}
	}

	protected override void Start(){
		base.Start();
		
		// If a saved Version exists, differs from the current one, and the current one is not
		// empty, the update panel is shown over the map.
		if (EasySaveManager.IsCommonInfoExist(FileEnum.CommonInfo.ToString(),"Version")) {
			
			String isLastTimeSaved = EasySaveManager.LoadCommonString(FileEnum.CommonInfo.ToString(),"Version");
			
			if (isLastTimeSaved != ConnectionManager.Instance.currentVersion && ConnectionManager.Instance.currentVersion != string.Empty) {
				
				_backGroundControl.OutEasyTouch();
				PanelController.DisplayPanel(UIPanelEnum.UpdateVersionPanel);
			}
		}
		
		// The same CurveInfo is reused, so _ownParent slides in from the left with the same 1 s
		// delay and 0.5 s duration as the button group from the right.
		CurveInfo _info = new CurveInfo();
		_info.tranObj = _buttonGroup;
		_info.delayObj = 1.0f;
		_info.timeObj = 0.5f;
		MoveAnimationByRight(_info);
		
		_info.tranObj = _ownParent;
		MoveAnimationByLeft(_info);
		OnUpdateLivesLabel();
		
		if(ConnectionManager.Instance.connectServerSuc){
			
			// The daily-award check runs only when the server connection succeeded.
			StartCoroutine(WaitToOpenDailyAwards());
		}
	}

	/// <summary>
	/// 图片上传完成之后的回调委托.
	/// </summary>
	void OnUpdateMyPicture(){
		if (PluginsManager.Instance.myPic != null) {
			//设置图片，刷新界面
			_backGroundControl.UpdateMyPicture();
		}

	}
	private void OnUpdateStarLabel() {
		//当前总共拥有星星,目前已通关星星数量
		_starLabel.text = Language.Get("MapPanel.Label.stars", ConfigContext.Instance.GetCurrentStarsSum(),ConfigContext.Instance.GetOpenedAreaStars());
	}
	

	void OnOpenLockCloud(CloudLock _cloudLock){
		_backGroundControl.OpenLockCloud(_cloudLock);
	}

	/// <summary>
	/// 如果没有登陆连接上，这将监听链接.
	/// </summary>
	/// <returns>The open daily awards.</returns>
	IEnumerator WaitToOpenDailyAwards(){

		// The coroutine waits 1.2 s, then checks once per frame until the gift config arrives.
		// Unity stops it if this object is disabled or destroyed first.
		yield return new WaitForSeconds(1.2f);
		while (!ConnectionManager.Instance.gettedGiftConfig) {

			yield return null;
		}
		
		// Stops if there are no gift entries, or if the update panel is open, so the daily panel
		// never covers the update prompt.
		if (ConnectionManager.Instance.GiftInfoList.Count <= 0 || PanelController.HasPanelOpened(UIPanelEnum.UpdateVersionPanel)) {
			
			yield break;
		}
		
		List<GiftInfoData> _dailyGiftData = ConnectionManager.Instance.GiftInfoList;
		
		foreach (GiftInfoData _data in _dailyGiftData) {
			
			// Only entries for today count. A login of 0 opens the daily panel, unless it was
			// already opened this session, hiding LevelInfoPanel first. Any other value sets
			// hasDailyGift, which makes Open stop the pulse. Each matching entry is handled in
			// turn.
			if (_data.day == ConnectionManager.Instance.Today_n) {
				
				if (_data.login == 0){
					
					if(!TileGameManager.Instance.openedDailyPanel){
						
						_backGroundControl.OutEasyTouch();
						if(PanelController.HasPanelOpened(UIPanelEnum.LevelInfoPanel)){
							PanelController.HidePanel(UIPanelEnum.LevelInfoPanel);
						}
						PanelController.DisplayPanel(UIPanelEnum.DailyLandingPanel);
					}
					
				}
				else{
					
					TileGameManager.Instance.hasDailyGift = true;
				}
			}
		}
	}

    /// <summary>
    /// Makes the same decision as WaitToOpenDailyAwards, but with no delay, no waiting, no
    /// update-panel check and no LevelInfoPanel hiding. It does nothing unless the connection and
    /// gift config are already in place.
    /// </summary>
    private void OnDailyPanelCanOpen() {

        if (ConnectionManager.Instance.connectServerSuc && ConnectionManager.Instance.gettedGiftConfig && ConnectionManager.Instance.GiftInfoList.Count > 0) {

            List<GiftInfoData> _dailyGiftData = ConnectionManager.Instance.GiftInfoList;

            foreach (GiftInfoData _data in _dailyGiftData) {

                if (_data.day == ConnectionManager.Instance.Today_n) {

                    if (_data.login == 0) {

                        if (!TileGameManager.Instance.openedDailyPanel) {

                            _backGroundControl.OutEasyTouch();
                            PanelController.DisplayPanel(UIPanelEnum.DailyLandingPanel);
                        }

                    } else {

                        TileGameManager.Instance.hasDailyGift = true;
                    }
                }
            }
        }

    }


	/// <summary>
	/// When user clicked openShop button.
	/// </summary>
	/// <param name="go">Go.</param>
	private void ShopHandle(GameObject go) {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		_backGroundControl.OutEasyTouch();
		PanelController.DisplayPanel(UIPanelEnum.ShopPanel);
	}
	/// <summary>
	/// When clicked openBackpack.
	/// </summary>
	/// <param name="go">Go.</param>
	private void BackpackHandle(GameObject go) {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		_backGroundControl.OutEasyTouch();
		PanelController.DisplayPanel(UIPanelEnum.BackpackPanel);
	}

	private void StarHandle(GameObject go) {
	}

	/// <summary>
	/// 每日加载.
	/// </summary>
	/// <param name="go">Go.</param>
	private void DailyLoadHandle(GameObject go) {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        // Without gift data the player only sees a needs-network message. With gift data the daily
        // panel opens whether or not today's gift was claimed.
        if (!ConnectionManager.Instance.connectServerSuc || !ConnectionManager.Instance.gettedGiftConfig || ConnectionManager.Instance.GiftInfoList.Count <= 0) {

            ExceptionTran _exceptionTran = CurveLibrary.Instance.exceptionTran;
            _exceptionTran.setExceptionLabel(Language.Get("MapPanel.Label.NeedNetwork"));
            PlayException(_exceptionTran.transform);
        } else {
            _backGroundControl.OutEasyTouch();
            PanelController.DisplayPanel(UIPanelEnum.DailyLandingPanel);
        }

	}

	/// <summary>
	/// 添加金币
	/// </summary>
	/// <param name="go">Go.</param>
	private void AddCoinHandle(GameObject go) {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));

		//规避按键盘染色问题
		TileGameManager.Instance.hasClickedButton = true;
		// The flag stays true for two frames and is then cleared.
		ScheduledTaskManager.main.WaitForFrame(2).Then(()=>{
			ResetClickedButton();
		});

		_backGroundControl.OutEasyTouch();
		WindowInfo _info = new WindowInfo();
		_info.parentPanel = UIPanelEnum.MapPanel;
		_info.shopTypeEnum = ShopTypeEnum.Coin;
		PanelController.DisplayPanel(UIPanelEnum.ShopPanel,_info);
	}
	private void ResetClickedButton(){
		TileGameManager.Instance.hasClickedButton = false;
	}
	
	/// <summary>
	/// when lives changed.
	/// </summary>
	void OnUpdateLivesLabel() {
		_livesLabel.text = GameManager.Instance().EnergySystem.GetCurrentEnergyCount().ToString();
		// When energy is not full, the time label is left as it is; OnUpdateTimeToResumeLabel
		// writes the countdown text.
		if(GameManager.Instance().EnergySystem.IsEnergySpaceFull()) {
			_timeToResumeLabel.text = Language.Get("MapPanel.Label.Full");
		}
	}
	/// <summary>
	/// Lives Recover Handle
	/// </summary>
	private void OnUpdateTimeToResumeLabel(object obj){
		string _countDown = string.Empty;
		// obj must be a string or null. Any other type throws InvalidCastException.
		_countDown = (string)obj;
		_timeToResumeLabel.text = _countDown;
	}

	/// <summary>
	/// Updates the label when coin value changed
	/// </summary>
	private void OnUpdateCoinLabel() {
		_coinLabel.text = GameManager.Instance().ItemSystem.GetAllCoin().ToString();
	}

	/// <summary>
	/// Toggle Music.
	/// </summary>
	/// <param name="go">Go.</param>
	private void ToggleMusicHandle(GameObject go){
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		_musicMute.enabled = SoundManager.MuteMusic();
	}

	/// <summary>
	/// Toggle SFX
	/// </summary>
	/// <param name="go">Go.</param>
	private void ToggleSFXHandle(GameObject go) {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		_soundMute.enabled = SoundManager.MuteSFX();
	}

	/// <summary>
	/// Cancels the handle.
	/// </summary>
	/// <param name="go">Go.</param>
	private void CancelHandle(GameObject go) {

		// A tap does nothing while the settings group is closed. SettingHandle toggles the group,
		// so calling it here closes the group.
		if(setting){
			
			SettingHandle(null);
		}
		
	}
	private void CancelHandle(GameObject go, Vector2 delta) {
		
		if(setting){
			
			SettingHandle(null);
		}
		
	}

	/// <summary>
	/// 设置界面
	/// </summary>
	/// <param name="go">Go.</param>
	private void SettingHandle(GameObject go) {

		CurveInfo _info = new CurveInfo();
		_info.tranObj = _settingGroup;
		_info.delayObj = 0.1f;
		_info.timeObj = 0.4f;
		

		// Closing slides the group +750 and turns off the cancel collider at once. Opening slides
		// it -750, and the cancel collider comes back only when the tween completes, in
		// OpenSettingCollider.
		if (setting) {
			setting = false;
			_settingButtonSprite.spriteName = "Pic_127";

			ColliderEnable(_cancelButton,false);
			SettingAnimation(_info,750.0f);
		} else {
			setting = true;
			_settingButtonSprite.spriteName = "Pic_126";

			SettingAnimation(_info,-750.0f);
		}
	}
	
	/// <summary>
	/// 设置完添加cancelBubbon的collider
	/// </summary>
	void OpenSettingCollider() {
		// SettingAnimation turns off the settings button for the length of each slide. Turning it
		// back on here keeps a new toggle from starting mid-tween.
		ColliderEnable(_settingButton,true);

		if (setting) {
			
			ColliderEnable(_cancelButton,true);
		}
	}
	
	/// <summary>
	/// 旋转设置界面
	/// </summary>
	/// <param name="_info">_info.</param>
	/// <param name="b">Top anchor offset.</param>
	protected void SettingAnimation(CurveInfo _info,float b) {

		ColliderEnable(_settingButton,false);
		
		Hashtable _tab = new Hashtable();
		_tab.Add("tranObj", _info.tranObj);
		// The tween starts from the current absolute top anchor and adds b. For example, a start
		// of 0 with b of -750 tweens to -750 over timeObj after delayObj. _tab passes the
		// transform to UpdateTopValue on each update.
		float _resetTopAnchor = _info.tranObj.GetComponent<UIWidget>().topAnchor.absolute;
		LeanTween.value(_info.tranObj.gameObject, UpdateTopValue, _resetTopAnchor, _resetTopAnchor + b, _info.timeObj).setOnUpdateParam(_tab).setEase(LeanTweenType.easeInOutCirc).setDelay(_info.delayObj)
			.setOnComplete(OpenSettingCollider);
	}


	public void OnButtonEnable(object _obj) {

		// _obj must be a boxed bool. The cancel, music and sound buttons are not affected.
		bool _enable = (bool)_obj;
		_shopButton.GetComponent<BoxCollider>().enabled = _enable;
		_backPackButton.GetComponent<BoxCollider>().enabled = _enable;
		_starButton.GetComponent<BoxCollider>().enabled = _enable;
		_dailyLoadButton.GetComponent<BoxCollider>().enabled = _enable;
		_settingButton.GetComponent<BoxCollider>().enabled = _enable;
		_addCoinButton.GetComponent<BoxCollider>().enabled = _enable;
		
	}


	public override void Close() {
		
		base.Close();
	}
	//-------------------------------------
}
