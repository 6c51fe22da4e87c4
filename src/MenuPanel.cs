/*
 * Runs the in-level HUD of the tile game. It shows the level goal, counts down moves or time,
 * tracks score and star progress, shows collection targets and battle blood and anger, and runs
 * the in-game item bar. Awake caches scene references. Start wires the buttons, plays the goal
 * intro and schedules level setup. Open subscribes to TileGameManager events, which then push
 * score, move, time and collection changes into the labels. Setup code and the event and item
 * handlers share the counters typeCount and typeLeft and the two component lists. Close and
 * OnDestroy remove the same eight handlers that Open adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using FullInspector;
using Hashtable = System.Collections.Hashtable;
using UnityEngine;
using System.Security.Cryptography;


public class MenuPanel : GameBasePanel
{
	#region Variable
	
	/// <summary>
	/// Holds the small item buttons that InitItem creates, one per item id.
	/// </summary>
	public UIGrid _itemParent;
	
	public Transform _labelGroup;
	
	/// <summary>
	/// Its world position is where the extra-steps effect spawns when FiveMoreSteps is applied.
	/// </summary>
	public Transform _rightTop;

	/// <summary>
	/// Starts at smallVec scale and is scaled in and out by OnShowNoMatched.
	/// </summary>
	public Transform _noMatchTran;
	
	/// <summary>
	/// Starts at smallVec scale and is disabled between the scale animations played by
	/// OnShowAwardTime.
	/// </summary>
	public Transform _awardTran;
	
	public Transform _ownParent;
	
	public Transform _addCoinButton;
	
	public TextMeshProController _coinLabel;
	
	/// <summary>
	/// Slid in by 1550 in ShowAim and back out by -1550 in WaitforMouseUp.
	/// </summary>
	public Transform _aimGroup;
	
	public TextMeshProController _aimLabel;

	public TextMeshProController _guideLabel;
	
	/// <summary>
	/// Holds the small, label-less copies of each goal icon, plus the meteor icon on level 6.
	/// </summary>
	public UIGrid _aimGrid;
	
	/// <summary>
	/// SettingAnimation moves this panel's top anchor by -950 to open it and by +950 to close it.
	/// </summary>
	public Transform _settingGroup;
	
	public Transform _musicButton;
	
	public Transform _soundButton;
	
	public Transform _replayButton;
	
	public Transform _exitButton;
	
	public Transform _settingButton;
	
	/// <summary>
	/// Closes an open settings panel on click or drag. Its collider is re-enabled only while
	/// settings are open.
	/// </summary>
	public Transform _cancelButton;
	
	/// <summary>
	/// Activated after the goal intro, and only when the level has a collider mask. Clicking it
	/// skips the guide.
	/// </summary>
	public Transform _skipButton;

	public UISprite _settingButtonSprite;
	
	public UISprite _musicMute;
	
	public UISprite _soundMute;
	
	/// <summary>
	/// SetMiddleGroupPos sets this group's vertical offset from the screen position of _bloodPos.
	/// </summary>
	public Transform _bloodGroup;
	
	Transform _bloodPos;

	
	public Transform _guideGroup;
	
	
	/// <summary>
	/// Blood bars. AddStateObj receives a signed change and the maximum blood.
	/// </summary>
	public LabelUpTool _enemyTool;
	
	public LabelUpTool _hamsterTool;
	
	/// <summary>
	/// Shows the AngryValue of the rounds left before the enemy attacks.
	/// </summary>
	public AngryComponent _angryComponent;
	
	
	public ScoreProcessComponent _scoreProcessComponent;
	
	public TextMeshProController _typeCountLabel;
	 
	public TextMeshProController _typeLabel;
	 
	public TextMeshProController _scoreLabel;
	 
	 
	/// <summary>
	/// Holds the top goal counters with visible counts. They are also kept in
	/// _collectComponentList.
	/// </summary>
	public UIGrid _collectGrid;
	 
	 
	/// <summary>
	/// Both target labels are hidden by TargetShow when any collect goal exists.
	/// </summary>
	public TextMeshProController _targetLabel;
	 
	public TextMeshProController _targetScoLabel;
	 
	 
	/// <summary>
	/// Total moves or seconds the level allows. FiveMoreSteps, FiveMoreTime and resurrection raise
	/// it.
	/// </summary>
	int typeCount;
	 
	/// <summary>
	/// Remaining moves or seconds, clamped at 0, shown in _typeCountLabel.
	/// </summary>
	int typeLeft;
	 
	/// <summary>
	/// One-star score threshold, set by SetStarProcess.
	/// </summary>
	int levelTarget;
	 
	int score;
	 
	/// <summary>
	/// Moves left before the next enemy attack. In battle levels it drops by one for each new move
	/// count.
	/// </summary>
	int enemyFightCount;
	 
	/// <summary>
	/// Last move count seen, so repeated events with the same count don't lower enemyFightCount
	/// again.
	/// </summary>
	int currentMoves;
	 
	/// <summary>
	/// Upper bound of the anger scale used by AngryValue.
	/// </summary>
	int maxRound;
	 
	/// <summary>
	/// True while the settings panel is slid open. Only SettingHandle toggles it.
	/// </summary>
	bool setting;


	
	/// <summary>
	/// Starts as an empty instance and is replaced with TileGameManager's data in WaitForSecond.
	/// </summary>
	LevelInfoData _levelInfoData = new LevelInfoData();
	
	/// <summary>
	/// Item buttons in creation order. Item handlers reset the scale and curves of every entry.
	/// </summary>
	public List<LevelItemComponent> _levelItemComponentList;
	
	
	 
	/// <summary>
	/// Only the top counters, which OnIceChange, OnStoneChange and OnCollectionChange update. The
	/// bottom aim icons are not kept.
	/// </summary>
	List<CollectComponent> _collectComponentList;
	
	 
	/// <summary>
	/// Last value returned by AngryValue. It is reset to -1 after each attack, so the first value
	/// of a round never counts as a repeat.
	/// </summary>
	int _currRoundValue = -1;
	
	
	 
	/// <summary>
	/// Counts repeated AngryValue results. OnEnemyAttack subtracts it from the next round count and
	/// carries any shortfall forward.
	/// </summary>
	int _advancedAttack = 0;
	
	
	 
	/// <summary>
	/// Projected with _battleCamera by SetMiddleGroupPos to place the label group.
	/// </summary>
	Transform _screenBottom;
	
	
	 
	Camera _battleCamera;
	
	/// <summary>
	/// Latched true on the first left-button release and never cleared. It cuts the goal-intro hold
	/// short.
	/// </summary>
	bool MouseUp = false;
	
	/// <summary>
	/// Near-zero scale given to the banners before their scale curves play.
	/// </summary>
	Vector3 smallVec = new Vector3(0.001f, 0.001f, 0.001f);
	
	#endregion
	

	/// <summary>
	/// Lists are created here so that Start-time setup (InitItem, TargetShow) can fill them. Each
	/// scene lookup is dereferenced at once, so BloodPos, ScreenBottom and a camera tagged
	/// "ButtomCamera" must exist when the panel wakes.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();
		_collectComponentList = new List<CollectComponent>();
		_levelItemComponentList = new List<LevelItemComponent>();
		_bloodPos = GameObjectUtil.FindObjectByType<BloodPos>().transform;
		_screenBottom = GameObjectUtil.FindObjectByType<ScreenBottom>().transform;
		_battleCamera = GameObject.FindGameObjectWithTag("ButtomCamera").GetComponent<Camera>();
	}
	
	protected override void Start ()
	{
		base.Start ();
		
		// One frame later, a level with a collider mask registers this panel with the guide and
		// keeps it hidden until the goal intro ends.
		ScheduledTaskManager.main.WaitForFrame(1).Then( () => {
			if (ConditionConfig.Instance.hasColliderMask == true) {
				GuideManager.Instance().menupanel = this;
				GuideManager.Instance().isShow = false;
			}
		});
		
		// The mute sprites start out matching SoundManager's current mute state.
		_soundMute.enabled = SoundManager.IsSFXMuted();
		
		_musicMute.enabled = SoundManager.IsMusicMuted();
		
		UIEventListener.Get(_addCoinButton.gameObject).onClick += AddCoinHandle;
		UIEventListener.Get(_musicButton.gameObject).onClick += ToggleMusicHandle;
		UIEventListener.Get(_soundButton.gameObject).onClick += ToggleSFXHandle;
		UIEventListener.Get(_replayButton.gameObject).onClick += ReStartHandle;
		UIEventListener.Get(_exitButton.gameObject).onClick += ToMapHandle;
		UIEventListener.Get(_settingButton.gameObject).onClick += SettingHandle;
		UIEventListener.Get(_cancelButton.gameObject).onClick += CancelHandle;
		// Registered for both click and drag, so dragging across the overlay also closes the
		// settings panel.
		UIEventListener.Get(_cancelButton.gameObject).onDrag += CancelHandle;
		
		
		_noMatchTran.localScale = smallVec;

		_awardTran.localScale = smallVec;

		WidgetEnable(_awardTran, false);
		
		_scoreLabel.text = "0";

		
		// Level data is read 0.2 s later in WaitForSecond, so counters, goal icons and item
		// buttons fill in after that delay.
		ScheduledTaskManager.main.WaitFor(0.2f).Then(() => {
			WaitForSecond();
		});

		// The goal intro locks the tiles until WaitforMouseUp unlocks them.
		ShowAim();

		SetMiddleGroupPos();
	}
	
	/// <summary>
	/// Polls every frame, but stays true once the first release is seen.
	/// </summary>
	void Update()
	{
		if (!MouseUp && Input.GetMouseButtonUp(0))
			MouseUp = true;
	}
	
	/// <summary>
	/// Locks tile moves. After 0.8 s it slides the goal group in over 0.6 s, and after another 0.8
	/// s it hands off to WaitforMouseUp. The hold time is 0.5 s, or 1 s when the current level id
	/// is "006".
	/// </summary>
	void  ShowAim (){
		if (TileGameManager.Instance.gameStateEnum != GameStateEnum.CantMoveTiles) {
			TileGameManager.Instance.gameStateEnum = GameStateEnum.CantMoveTiles;
		}
		ScheduledTaskManager.main.WaitFor(0.8f).Then(() => {
			float time = 0.5f;
			if (TileGameManager.Instance.currentID == "006") {
				time = 1f;
			}
			CurveInfo _info = new CurveInfo();
			_info.tranObj = _aimGroup;
			_info.delayObj = 0;
			_info.timeObj = 0.6f;
			AimGroupAnimation(_info, 1550);
			ScheduledTaskManager.main.WaitFor(0.8f).Then(() => {
				WaitforMouseUp(time, _info);
			});
		});
	}
	
	
	/// <summary>
	/// Counts the hold down one frame at a time by calling itself, subtracting Time.deltaTime each
	/// frame. For example, 0.5 s at 60 fps takes about 30 frames. A latched MouseUp ends the wait
	/// at once. It then slides the goal group out, and 0.4 s later it sets the state back to None
	/// so tiles can move.
	/// </summary>
	void WaitforMouseUp(float time, CurveInfo _info)
	
	{
		if (MouseUp == true) {
			time = 0;
		}
		if (time > 0) {
			ScheduledTaskManager.main.WaitForFrame(1).Then(() => {
				time -= Time.deltaTime;
				WaitforMouseUp(time, _info);
			});
		}
		else if (time <= 0) {
			AimGroupAnimation(_info, -1550);
			ScheduledTaskManager.main.WaitFor(0.4f).Then(() => {
				TileGameManager.Instance.gameStateEnum = GameStateEnum.None;
				if (ConditionConfig.Instance.hasColliderMask == true) {
					// Only guided levels get the extra 0.4 s wait, then the skip button and the
					// first guide step.
					ScheduledTaskManager.main.WaitFor(0.4f).Then(() => {
						GuideManager.Instance().isShow = true;
						_skipButton.gameObject.SetActive(true);
						// Added once per intro, because this branch runs once for each ShowAim
						// call.
						UIEventListener.Get(_skipButton.gameObject).onClick += delegate(GameObject obj) {
							GuideManager.Instance().SkipGuid();
						};
						GuideManager.Instance().GoToStep(1);
					});
				}
			});
		}
	}
	
	/// <summary>
	/// Does nothing if the manager has no level data. Otherwise the order is: star thresholds, goal
	/// icons, item buttons, the move or time counter with its goal text, then battle widgets.
	/// Battle levels replace the goal text chosen earlier.
	/// </summary>
	void WaitForSecond()
	{
		_levelInfoData = TileGameManager.Instance.levelInfoData;
		if (_levelInfoData != null) {
			SetStarProcess(_levelInfoData.starStage);
			TargetShow(_levelInfoData);
			InitItem();
			if (_levelInfoData.countType == CountEnum.Times) {
				typeCount = _levelInfoData.GetValueByConditionEnum(ConditionEnum.Timed);
				if (typeCount > 0) {
					typeLeft = typeCount;
					_typeCountLabel.text = typeLeft.ToString();
					_typeLabel.text = Language.Get("MenuPanel.Label.timed");
					// The collect-goal text is chosen when ice or stone must be cleared, or when
					// any target is Collect or Special. Otherwise the score-goal text is used.
					if (ConditionConfig.Instance.collectIce || ConditionConfig.Instance.collectStone) 
					_aimLabel.text = Language.Get("LevelInfoPanel.Label.TimedCollectTarget");
					else {
						// hasCollect stays true only when no Collect or Special target is found,
						// and that selects the score-goal text.
						bool hasCollect = true;
						foreach (KeyValuePair<ConditionEnum,string> _temp in _levelInfoData.levelTarget) {
							if (_temp.Key == ConditionEnum.Collect || _temp.Key == ConditionEnum.Special) {
								_aimLabel.text = Language.Get("LevelInfoPanel.Label.TimedCollectTarget");
								hasCollect = false;
								break;
							}
						}
						if (hasCollect) {
							_aimLabel.text = Language.Get("LevelInfoPanel.Label.TimedScoreTarget");

							_aimLabel.transform.localPosition = new Vector3(0,12.14f,0);
						}
					}
				}
			}
			else if (_levelInfoData.countType == CountEnum.Moves) {
				typeCount = _levelInfoData.GetValueByConditionEnum(ConditionEnum.Moves);
				if (typeCount > 0) {
					typeLeft = typeCount;
					_typeCountLabel.text = typeCount.ToString();
					_typeLabel.text = Language.Get("MenuPanel.Label.moves");
					if (ConditionConfig.Instance.collectIce || ConditionConfig.Instance.collectStone) 
					_aimLabel.text = Language.Get("LevelInfoPanel.Label.MovesCollectTarget");
					else {
						bool hasCollect = true;
						foreach (KeyValuePair<ConditionEnum,string> _temp in _levelInfoData.levelTarget) {
							if (_temp.Key == ConditionEnum.Collect || _temp.Key == ConditionEnum.Special) {
								_aimLabel.text = Language.Get("LevelInfoPanel.Label.MovesCollectTarget");
								hasCollect = false;
								break;
							}
						}
						if (hasCollect) {
							_aimLabel.text = Language.Get("LevelInfoPanel.Label.MovesScoreTarget");
							// Level "006" keeps the label position that CreateMeteor set during
							// TargetShow.
							if (TileGameManager.Instance.currentID != "006") {
								_aimLabel.transform.localPosition = new Vector3(0,12.14f,0);
							}
						}
					}
				}
			}
			if (_levelInfoData.levelType == LevelEnum.Battle) {
				// Int32.Parse throws a FormatException if the current id isn't numeric.
				if (Int32.Parse(TileGameManager.Instance.currentID) != 6)
				_aimLabel.text = Language.Get("LevelInfoPanel.Label.BeatEnemyTarget");
				else _aimLabel.text = Language.Get("LevelInfoPanel.Label.FirstBeatEnemyTarget");
				WidgetEnable(_angryComponent.transform, true);
				maxRound = TileGameManager.Instance.RoundMax;
				// The anger display starts from the number of rounds before the first attack in
				// the level's attack list.
				enemyFightCount = TileGameManager.Instance.GetCurrentAttackRound(_levelInfoData.evilnessAttackList);
				_angryComponent.SetAngrySpriteValue(AngryValue(enemyFightCount));
				WidgetEnable(_hamsterTool.transform, true);
				WidgetEnable(_enemyTool.transform, true);
			}
			else if (_levelInfoData.levelType == LevelEnum.NoBattle) {
				WidgetEnable(_angryComponent.transform, false);
				WidgetEnable(_hamsterTool.transform, false);
				WidgetEnable(_enemyTool.transform, false);
			}
		}		
	}
	
	
	/// <summary>
	/// Every handler added here is removed in Close and OnDestroy. The coin label is read once on
	/// open.
	/// </summary>
	public override void Open(WindowInfo info)
	{
		base.Open(info);
		
		TileGameManager.Instance.OnConditionChangeEvent += OnConditionChange;
		
		TileGameManager.Instance.OnIceChangeEvent += OnIceChange;
		
		TileGameManager.Instance.OnStoneChangeEvent += OnStoneChange;
		
		TileGameManager.Instance.OnCollectionChangeEvent += OnCollectionChange;
		
		TileGameManager.Instance.OnShowNoMatchedEvent += OnShowNoMatched;
		
		TileGameManager.Instance.OnShowAwardTimeEvent += OnShowAwardTime;
		
		TileGameManager.Instance.OnTimeChangedEvent += OnTimeChanged;
		
		TileGameManager.Instance.OnLeftCountEvent += OnLeftCount;
		
		
		_coinLabel.text = GameManager.Instance().ItemSystem.GetAllCoin().ToString();
	}

	/// <summary>
	/// 购买金币后，更新金币的数量。
	/// </summary>
	void OnUpdateCoinLabel()
	{
		_coinLabel.text = GameManager.Instance().ItemSystem.GetAllCoin().ToString();
	}
	
	/// <summary>
	/// Rebuilds the goal icon list. It adds the meteor icon on level 6, then ice and stone icons,
	/// then one icon per entry parsed from each Collect or Special target. The score target labels
	/// show only when none of these goal kinds is present.
	/// </summary>
	void TargetShow(LevelInfoData data)
	{
		_collectComponentList.Clear();
		bool isActive = false;
		if (Int32.Parse(TileGameManager.Instance.currentID) == 6) {
			CreateMeteor();
		}
		if (ConditionConfig.Instance.collectIce) {
			isActive = true;
			int iceCount = TileGameManager.Instance.GetIceCount();
			CreateBlockerCollect(iceCount, BlockerTypeEnum.Ice);
		}
		if (ConditionConfig.Instance.collectStone) {
			isActive = true;
			int stoneCount = TileGameManager.Instance.GetStoneCount();
			CreateBlockerCollect(stoneCount, BlockerTypeEnum.Stone);
		}
		foreach(KeyValuePair<ConditionEnum,string> _temp in data.levelTarget) {
			if (_temp.Key == ConditionEnum.Collect || _temp.Key == ConditionEnum.Special) {
				isActive = true;
				List<ItemCollectModel> _list = TileStringToCollectList(_temp.Value);
				CreateCollect(_list);
			}
		}
		_targetScoLabel.IsOpen = !isActive;
		_targetLabel.IsOpen = !isActive;
	}
	
	/// <summary>
	/// Shrinks and repositions the goal text to make room, then adds a label-less meteor icon to
	/// the aim grid. The icon is not added to _collectComponentList, so no counter ever updates it.
	/// </summary>
	void CreateMeteor()
	{
			_aimLabel.ENFontSize = 28f;
			_aimLabel.ZHFontSize = 24f;
			_aimLabel.SetText(_aimLabel.textMeshPro.text);
			_aimLabel.transform.localPosition = new Vector3(-61.9f, 7, 0);
			_aimLabel.textMeshPro.lineLength = 350f;
			_aimGrid.transform.localPosition = new Vector3(182f, 9.4f, 0);
		Transform tran = GameObjectUtil.LoadGameObject("Component/CollectComponent");
		CollectComponent _meteor = GameObjectUtil.InstantiateObject(tran).GetComponent<CollectComponent>();
		_meteor.transform.parent = _aimGrid.transform;
		_meteor.transform.localScale = Vector3.one;
		_meteor.name = "MeteorComponent";
		_meteor.UpdateSprite(ItemTypeEnum.Meteor);
		_meteor.SetSpriteDepth(6);
		_meteor.LabelEnabled(false);
		_aimGrid.Reposition();
	}
	
	/// <summary>
	/// Builds a pair of icons: a counted top icon in _collectGrid, which is tracked for updates,
	/// and a small 60-size, label-less bottom icon in the aim grid. A count of 0 or less adds
	/// nothing.
	/// </summary>
	void CreateBlockerCollect(int count, BlockerTypeEnum _enum)
	{
		if (count <= 0)	return;
		
		Transform _tran = GameObjectUtil.LoadGameObject("Component/CollectComponent");
		CollectComponent top = GameObjectUtil.InstantiateObject(_tran).GetComponent<CollectComponent>();
		CollectComponent bottom = GameObjectUtil.InstantiateObject(_tran).GetComponent<CollectComponent>();
		
		top.transform.parent = _collectGrid.transform;
		top.transform.localScale = Vector3.one;
		
		bottom.transform.parent = _aimGrid.transform;
		bottom.transform.localScale = Vector3.one;
		
		if (_enum == BlockerTypeEnum.Ice) {
			top.name = "IceComponent";
			top.UpdateSprite(ItemTypeEnum.Ice);
			
			bottom.name = "IceComponent";
			bottom.UpdateSprite(ItemTypeEnum.Ice);
		}
		if (_enum == BlockerTypeEnum.Stone) {
			top.name = "StoneComponent";
			top.UpdateSprite(ItemTypeEnum.Stone);
			
			bottom.name = "StoneComponent";
			bottom.UpdateSprite(ItemTypeEnum.Stone);
		}
		bottom.SetSize(60);
		
		bottom.SetSpriteDepth(6);
		
		bottom.LabelEnabled(false);
		
		top.SetCount(count);
		
		_collectComponentList.Add(top);
		
		_collectGrid.Reposition();
		_aimGrid.Reposition();
	}
	
	/// <summary>
	/// Builds the same top and bottom pair for each entry, starting from a count of
	/// list[i].itemCount. Both icons of a pair share the name "Component-i".
	/// </summary>
	void CreateCollect(List<ItemCollectModel> list)
	{
		if ( list == null || list.Count <= 0)	return;
		
		Transform _transform = GameObjectUtil.LoadGameObject("Component/CollectComponent");
		for (int i = 0; i < list.Count; i++)
		{
			CollectComponent _top = GameObjectUtil.InstantiateObject(_transform).GetComponent<CollectComponent>();
			_top.name = "Component-" + i;
			CollectComponent _bottom = GameObjectUtil.InstantiateObject(_transform).GetComponent<CollectComponent>();
			_bottom.name = "Component-" + i;
			_top.transform.parent = _collectGrid.transform;
			_top.transform.localScale = Vector3.one;
			_top.UpdateSprite(list[i].itemType);
			
			_bottom.transform.parent = _aimGrid.transform;
			_bottom.transform.localScale = Vector3.one;
			_bottom.UpdateSprite(list[i].itemType);
			_top.SetCount(list[i].itemCount);
			_bottom.LabelEnabled(false);
			_bottom.SetSpriteDepth(6);
			_bottom.SetSize(60);
			
			_collectComponentList.Add(_top);
		}
		_aimGrid.Reposition();
		_collectGrid.Reposition();
	}
	
	/// <summary>
	/// Takes each stage's score by star type. Missing stages stay 0, and a repeated type keeps the
	/// last one. Only the one-star score sets the target label and levelTarget.
	/// </summary>
	void SetStarProcess(List<StarStageModel> _starStage)
	{
		if (_starStage == null || _starStage.Count <= 0)	return;
		int one = 0, two = 0, three = 0;
		for (int i = 0; i < _starStage.Count; i++)
		{
			if (_starStage[i].starType == StarStageEnum.OneStar) {
				one = _starStage[i].starScore;
				_targetScoLabel.text = Language.Get<int>("MenuPanel.Label.TargetScoreLabel", one);
				levelTarget = one;
			}
			
			else if (_starStage[i].starType == StarStageEnum.TwoStar)
				two = _starStage[i].starScore;
			else if (_starStage[i].starType == StarStageEnum.ThreeStar)
				three = _starStage[i].starScore;
			
		}
		
		_scoreProcessComponent.SetStarPos(one, two, three);
	}
	
	/// <summary>
	/// Item id 9 is offered only in levels that are neither battle nor timed, giving 6 buttons
	/// there and 5 elsewhere. Each id is resolved to an ItemType and its properties through
	/// ItemSystem, and each button's click goes to UseItemHandle.
	/// </summary>
	void InitItem()
	{
		List<int> _list =  new List<int>();
		if (_levelInfoData.levelType != LevelEnum.Battle && _levelInfoData.countType != CountEnum.Times) {
		
		_list.Add(9);
		}
		_list.Add(4);
		_list.Add(5);
		_list.Add(6);
		_list.Add(7);
		_list.Add(8);
		if (_list == null && _list.Count <= 0)
			return;
		
		Transform transform = GameObjectUtil.LoadGameObject("Component/LevelItemComponentSmall");
		
		for (int i = 0; i < _list.Count; i++)
		{
			LevelItemComponent levelItem = GameObjectUtil.InstantiateObject(transform).GetComponent<LevelItemComponent>();
			
			levelItem.name = "LevelItemComponent-" + i;
			levelItem.transform.parent = _itemParent.transform;
			levelItem.transform.localScale = Vector3.one;
			levelItem.transform.localPosition = Vector3.zero;
			
			
			ItemType _type = GameManager.Instance().ItemSystem.GetItemTypeByID(_list[i]);
			
			ItemProperty _item = GameManager.Instance().ItemSystem.GetItemDataByType(_type);
			
			levelItem.UpdateComponent(_item);

			UIEventListener.Get(levelItem.gameObject).onClick += UseItemHandle;

			_levelItemComponentList.Add(levelItem);
		}
		
		_itemParent.Reposition();
	}
	
	/// <summary>
	/// A configured attack value of 0 does nothing. Heart heals the hamster, capped at max: blood
	/// 80, max 100, heal 30 gives 100. Other items except Apple and Carrot damage the enemy. If the
	/// damage would leave 0 or less, blood is not lowered now. Instead, after atkValue / _moveSpeed
	/// seconds it is set to 0 and OnBloodChanged runs, so 20 damage at speed 40 waits 0.5 s.
	/// </summary>
	void OnItemUsed(ItemTypeEnum _enum)
	{
		float atkValue = ConfigContext.Instance.configFiles.scorePoint.GetAttackScoreByItemType(_enum);
		if (atkValue != 0) {
			if (_enum == ItemTypeEnum.Heart) {
				_hamsterTool.AddStateObj(atkValue, _levelInfoData.hamsterBlood);
				if (TileGameManager.Instance.hamsterBlood + atkValue > _levelInfoData.hamsterBlood) {
					TileGameManager.Instance.hamsterBlood = _levelInfoData.hamsterBlood;
				}
				else {
					TileGameManager.Instance.hamsterBlood += atkValue;
				}
			}
			else if (_enum != ItemTypeEnum.Apple && _enum != ItemTypeEnum.Carrot) {
				_enemyTool.AddStateObj(-atkValue, _levelInfoData.enemyBlood);
				if (TileGameManager.Instance.enemyBlood - atkValue > 0) {
					 TileGameManager.Instance.enemyBlood -= atkValue;
				} else {
					ScheduledTaskManager.main.WaitFor(atkValue / _enemyTool._moveSpeed).Then(() => {
						TileGameManager.Instance.enemyBlood = 0;
						TileGameManager.Instance.enemyDying = false;
						ConditionManager.Instance.OnBloodChanged();
					});
				}
			}
		}
	}
	
	/// <summary>
	/// Recomputes the rounds to the next attack, minus any _advancedAttack. A negative result is
	/// carried over: 2 rounds with 3 advanced gives -1, so _advancedAttack becomes 1 and the count
	/// 0. Hamster damage follows the same rule as the enemy damage in OnItemUsed.
	/// </summary>
	void OnEnemyAttack()
	{
		float atkValue = 0;
		if (_levelInfoData.enemyType == EnemyEnum.Evilness) {
			atkValue = ConfigContext.Instance.configFiles.scorePoint.defaultEvilnessAttack;
		}
		else {
			atkValue = ConfigContext.Instance.configFiles.scorePoint.defaultDogAttack;
		}
		enemyFightCount = TileGameManager.Instance.GetCurrentAttackRound(_levelInfoData.evilnessAttackList);
		if (_advancedAttack != 0) {
			enemyFightCount -= _advancedAttack;
		}
		if (enemyFightCount < 0) {
			_advancedAttack = -enemyFightCount;
			enemyFightCount = 0;
		}
		else {
			_advancedAttack = 0;
		}
		_currRoundValue = -1;
		_angryComponent.UpdateAngryValue = (AngryValue(enemyFightCount));
		_hamsterTool.AddStateObj(-atkValue, _levelInfoData.hamsterBlood);
		if (TileGameManager.Instance.hamsterBlood - atkValue > 0) {
			TileGameManager.Instance.hamsterBlood -= atkValue;
		}
		else {
			ScheduledTaskManager.main.WaitFor(atkValue / _enemyTool._moveSpeed).Then(()=>{
				TileGameManager.Instance.hamsterBlood = 0;
				TileGameManager.Instance.hamsterDying = false;
				ConditionManager.Instance.OnBloodChanged();
			});
		}
	}
	
	/// <summary>
	/// Receives elapsed time. Remaining time is typeCount minus elapsed, clamped at 0. The tick
	/// sound plays on every call at 10 or less, including at 0.
	/// </summary>
	void OnTimeChanged(int time)
	{
		typeLeft = typeCount - time;
		if (typeLeft <= 0)
			typeLeft = 0;
		if (typeLeft <= 10) {
			SoundManager.PlaySFX(SoundManager.LoadFromGroup("Time"));
		}
		_typeCountLabel.text = typeLeft.ToString();
		_typeLabel.text = Language.Get("MenuPanel.Label.timed");
	}
	
	/// <summary>
	/// The move counter stops updating once the game is over, but the score always updates. In
	/// battle levels each new move count lowers enemyFightCount by exactly one, floored at 0,
	/// however far the count jumped.
	/// </summary>
	void OnConditionChange(WinConditionData condition)
	{
		if (!ConditionManager.Instance.isGameOver) {
			if (_levelInfoData.countType == CountEnum.Moves) {
				typeLeft = typeCount - condition.moves;
				
				if (typeLeft <= 0)
					typeLeft = 0;
				_typeCountLabel.text = typeLeft.ToString();
				_typeLabel.text = Language.Get("MenuPanel.Label.moves");
			}
		}
		score = condition.scores;
		_scoreLabel.text = score.ToString();
		_scoreProcessComponent.UpdateScoreProcess(score);
		if (_levelInfoData.levelType == LevelEnum.Battle) {
			if (currentMoves != condition.moves) {
				currentMoves = condition.moves;
				if (enemyFightCount > 0) {
					enemyFightCount--;
				}
				_angryComponent.UpdateAngryValue = AngryValue(enemyFightCount);	
			}
		}
		
	}
	
	/// <summary>
	/// Shows the given count directly. typeLeft is not changed here.
	/// </summary>
	void OnLeftCount(int count)
	{
		if (_levelInfoData.countType == CountEnum.Moves) {
			_typeCountLabel.text = count.ToString();
			_typeLabel.text = Language.Get("MenuPanel.Label.moves");
		}
		else if (_levelInfoData.countType == CountEnum.Times) {
			_typeCountLabel.text = count.ToString();
			_typeLabel.text = Language.Get("MenuPanel.Label.timed");
		}
	}
	
	/// <summary>
	/// Matches every top counter against every reported entry by type. Ice and stone are skipped
	/// because their own events update them.
	/// </summary>
	void OnCollectionChange(List<ItemCollectModel> collectList)
	{
		for (int i = 0; i < _collectComponentList.Count; i++)
		{
			for (int j = 0; j < collectList.Count; j++)
			{
				if (_collectComponentList[i].typeEnum == collectList[j].itemType && _collectComponentList[i].typeEnum != ItemTypeEnum.Ice && _collectComponentList[i].typeEnum != ItemTypeEnum.Stone)
					_collectComponentList[i].UpdateCount(collectList[j].itemCount);
			}
		}
		
	}
	
	/// <summary>
	/// Updates every ice counter with the remaining ice count.
	/// </summary>
	void OnIceChange(int count)
	{
		for (int i = 0; i < _collectComponentList.Count; i++)
		{
			if (_collectComponentList[i].typeEnum == ItemTypeEnum.Ice) {
				
				_collectComponentList[i].UpdateCount(count);
				
			}
		}
	}
	
	/// <summary>
	/// Updates every stone counter with the remaining stone count.
	/// </summary>
	void OnStoneChange(int count)
	{
		for (int i = 0; i < _collectComponentList.Count; i++)
		{
			if (_collectComponentList[i].typeEnum == ItemTypeEnum.Stone) {
				
				_collectComponentList[i].UpdateCount(count);
				
			}
		}
	}
	
	
	/// <summary>
	/// Scales the banner in over 0.3 s, starts scaling it out at 1.4 s over 0.1 s, and disables it
	/// at 1.5 s, when that shrink ends.
	/// </summary>
	void OnShowAwardTime()
	{
		WidgetEnable(_awardTran, true);
		
		CurveInfo _info  = new CurveInfo();
		_info.tranObj = _awardTran;
		_info.curveObj = CurveLibrary.Instance.curve03;
		_info.timeObj = 0.3f;
		PlayCurveByScale(_info);
		
		ScheduledTaskManager.main.WaitFor(1.4f).Then(() => {
			CurveInfo _info2  = new CurveInfo();
			_info2.tranObj = _awardTran;
			_info2.curveObj = CurveLibrary.Instance.curve04;
			_info2.timeObj = 0.1f;
			PlayCurveByScale(_info2);
		});
		
		ScheduledTaskManager.main.WaitFor(1.5f).Then(() => {
			WidgetEnable(_awardTran, false);
		});
	}
	
	/// <summary>
	/// Scales the banner in, and at 1.2 s scales it out over 0.2 s while telling TileGameManager to
	/// switch all tiles. The banner is left enabled at small scale.
	/// </summary>
	void OnShowNoMatched()
	{
		CurveInfo _info = new CurveInfo();
		_info.tranObj = _noMatchTran;
		_info.curveObj = CurveLibrary.Instance.curve03;
		_info.timeObj = 0.3f;
		PlayCurveByScale(_info);
		
		ScheduledTaskManager.main.WaitFor(1.2f).Then(() => {
			CurveInfo _info2 = new CurveInfo();
			_info2.tranObj = _noMatchTran;
			_info2.curveObj = CurveLibrary.Instance.curve04;
			_info2.timeObj = 0.2f;
			PlayCurveByScale(_info2);
			TileGameManager.Instance.SwitchAllTilesMatched();
		});
	}

	/// <summary>
	/// Swaps between ZH and EN, and any other current language switches to ZH. After relocalizing
	/// every label, the counter and score labels are rewritten from typeLeft and score, because
	/// code sets their text.
	/// </summary>
	protected override void ChangeLanguageHandle (GameObject go)
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		
		if (Language.CurrentLanguage() == LanguageCode.ZH)
			Language.SwitchLanguage(LanguageCode.EN);
		else
			Language.SwitchLanguage(LanguageCode.ZH);
		
		NGUILocalizeM2H[] _labels = GameObjectUtil.FindObjectsByType<NGUILocalizeM2H>();
		
		NGUILocalizeUILabel[] Uilabels = GameObjectUtil.FindObjectsByType<NGUILocalizeUILabel>();
		foreach(NGUILocalizeUILabel item in Uilabels) {
			item.ChangeLanguage();
		}
		
		
		
		foreach (NGUILocalizeM2H item in _labels)
		{
			item.Localize();
		}
		if (_levelInfoData.countType == CountEnum.Times) {
			_typeCountLabel.text = typeLeft.ToString();
			_typeLabel.text = Language.Get("MenuPanel.Label.timed");
		}
		else if (_levelInfoData.countType == CountEnum.Moves) {
			_typeCountLabel.text = typeLeft.ToString();
			_typeLabel.text = Language.Get("MenuPanel.Label.moves");
		}
		_scoreLabel.text = score.ToString();
	}
	
	void AddCoinHandle(GameObject go)
	{
		// Ignored after game over or while any non-None state, such as an item mode, is active.
		if (ConditionManager.Instance.isGameOver || (TileGameManager.Instance.gameStateEnum != GameStateEnum.None))
			return;
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		WindowInfo _windowInfo = new WindowInfo ();
		_windowInfo.parentPanel = UIPanelEnum.MenuPanel;
		_windowInfo.discernPanel = UIPanelEnum.MenuPanel;
		_windowInfo.shopTypeEnum = ShopTypeEnum.Coin;
		// Opens the coin shop with this panel as both parent and discern panel.
		PanelController.DisplayPanel(UIPanelEnum.ShopPanel, _windowInfo);
	}

	/// <summary>
	/// Click overload. It only closes the panel, never opens it.
	/// </summary>
	void CancelHandle(GameObject go)
	{
		if (setting)
			SettingHandle(null);
	}

	/// <summary>
	/// Drag overload with the matching delegate signature. It behaves like the click overload.
	/// </summary>
	void CancelHandle(GameObject go, Vector2 delta)
	{
		if (setting)
			SettingHandle(null);
	}
	
	/// <summary>
	/// Ignored after game over or during the goal intro. Both branches disable the setting button's
	/// collider. OpenSettingCollider re-enables it when the slide finishes, so a second tap can't
	/// start a new toggle mid-animation. Closing also disables the cancel collider.
	/// </summary>
	void SettingHandle(GameObject go)
	{
		if (ConditionManager.Instance.isGameOver || TileGameManager.Instance.gameStateEnum == GameStateEnum.CantMoveTiles)
			return;
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		
		
		CurveInfo _info = new CurveInfo();
		_info.tranObj = _settingGroup;
		_info.delayObj = 0.1f;
		_info.timeObj = 0.4f;

		if (setting)
		{
			setting = false;
			_settingButtonSprite.spriteName = "Pic_127";
			ColliderEnable(_cancelButton, false);
			ColliderEnable(_settingButton, false);

			SettingAnimation(_info, 950);
		}
		else
		{
			setting = true;
			_settingButtonSprite.spriteName = "Pic_126";
			ColliderEnable(_settingButton, false);

			SettingAnimation(_info, -950);
		}
	}

	/// <summary>
	/// Called on tween completion. The cancel overlay becomes clickable again only if the panel
	/// ended up open.
	/// </summary>
	void OpenSettingCollider()
	{
		ColliderEnable(_settingButton, true);
		if (setting)
			ColliderEnable(_cancelButton, true);
	}
	
	/// <summary>
	/// Tweens the target's top anchor from its current value to current plus b with easeInOutCirc
	/// after the given delay. UpdateTopValue receives the transform through the hashtable. Because
	/// the start is read at call time, each call shifts from wherever the anchor is.
	/// </summary>
	protected void SettingAnimation(CurveInfo _info, float b)
	{
		Hashtable _tran = new Hashtable();
		_tran.Add("tranObj", _info.tranObj);
		float originTopValue = _info.tranObj.GetComponent<UIWidget>().topAnchor.absolute;
		LeanTween.value(_info.tranObj.gameObject, (value,tran) => UpdateTopValue(value,tran), originTopValue, originTopValue+b, _info.timeObj)
			.setOnUpdateParam(_tran)
				.setEase(LeanTweenType.easeInOutCirc)
					.setDelay(_info.delayObj).setOnComplete(OpenSettingCollider);
	}
	
	void ToggleMusicHandle(GameObject go)
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		// The value MuteMusic returns sets whether the mute sprite shows.
		_musicMute.enabled = SoundManager.MuteMusic();
	}
	
	void ToggleSFXHandle(GameObject go)
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		_soundMute.enabled = SoundManager.MuteSFX();
		
	}
	
	/// <summary>
	/// Resets the level state, refunds the start cost if needed, and reloads the "UITest" scene.
	/// </summary>
	void ReStartHandle(GameObject go)
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		TileGameManager.Instance.isNewStart = true;
		ConditionManager.Instance.Reset();
		//=====================结算下。是否本关开始返还道具
		DoesNotStart();
		Loader.LoadScene("UITest");
	}
	
	
	
	/// <summary>
	/// Leaves without resetting conditions, after the same refund check as restart.
	/// </summary>
	void ToMapHandle(GameObject go)
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		DoesNotStart();
		Loader.LoadScene("UITest");
	}
	
	/// <summary>
	/// Acts only while gameJustStarted is true. It adds 5 energy and returns one unit per entry in
	/// itemDataList, so two entries with the same id return 2 of that item.
	/// </summary>
	void DoesNotStart()
	{
		if (TileGameManager.Instance.gameJustStarted == false) return;
			GameManager.Instance().EnergySystem.AddEnergy(5);
			if (TileGameManager.Instance.itemDataList == null || TileGameManager.Instance.itemDataList.Count <= 0)
				return;
			foreach(ItemData _temp in TileGameManager.Instance.itemDataList)
			{
				ItemType _type = GameManager.Instance().ItemSystem.GetItemTypeByID(_temp.itemID);
				GameManager.Instance().ItemSystem.AddItem(_type, 1);
			}
	}
	
	/// <summary>
	/// Stops every item button's curve and restores its scale.
	/// </summary>
	void OnGameOver()
	{
		for (int i = 0;i < _levelItemComponentList.Count;i++)
		{
			CancelPlayCurve(_levelItemComponentList[i].gameObject);
			_levelItemComponentList[i].transform.localScale = Vector3.one;
		}		
	}

	void UseItemHandle(GameObject go)
	{
		// Clicks are ignored after game over, during the intro, and while tiles are destroying,
		// merging, sliding, dropping, moving or in a special or post-merge check.
		if (ConditionManager.Instance.isGameOver || ((TileGameManager.Instance.gameStateEnum == GameStateEnum.CantMoveTiles) ||
		    (TileGameManager.Instance.destroying) ||
		    (TileGameManager.Instance.tileMerge.merging) ||
		    (TileGameManager.Instance.isInTriggerSpecialCheckRoutine) ||
		    (TileGameManager.Instance.isSliding) ||
		    (TileGameManager.Instance.isDroping) ||
		    (TileGameManager.Instance.isInMergePostCheckRoutine) ||
		    (TileGameManager.Instance.isTileMoveing)))
			return;
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		LevelItemComponent itemScript = go.GetComponent<LevelItemComponent>();
		ItemType itemType = itemScript.itemType;
		
		// While an item mode is active, any item click cancels it. The click clears swapping,
		// stops the pulse on every button and returns without picking a new mode.
		if (TileGameManager.Instance.gameStateEnum == GameStateEnum.UseHammerItem ||
		    TileGameManager.Instance.gameStateEnum == GameStateEnum.UseHorizontalMagicStickItem||
		    TileGameManager.Instance.gameStateEnum == GameStateEnum.UseVerticalMagicStickItem||
		    TileGameManager.Instance.gameStateEnum == GameStateEnum.UseCrossMagicStickItem ||
		    TileGameManager.Instance.gameStateEnum == GameStateEnum.UseSwappingItem)
		{
			TileGameManager.Instance.gameStateEnum = GameStateEnum.None;
			
			TileGameManager.Instance.ClearSwapping();
			for (int i = 0;i < _levelItemComponentList.Count;i++)
			{
				CancelPlayCurve(_levelItemComponentList[i].gameObject);
				_levelItemComponentList[i].transform.localScale = Vector3.one;
			}
			
			return;
		}
		
		// An unowned item opens the buy prompt instead.
		bool isHaveItem = GameManager.Instance().ItemSystem.HasItem(itemType);
		if (!isHaveItem) {
			WindowInfo _windowInfo = new WindowInfo ();
			_windowInfo.shopTypeEnum = ShopTypeEnum.Item;
			_windowInfo.itemType = itemType;
			_windowInfo.parentPanel = UIPanelEnum.MenuPanel;
			PanelController.DisplayPanel(UIPanelEnum.SureBuyPanel, _windowInfo);
		}
		else {
			// FiveMoreSteps is used at once. Its effect arrives through OnUsedGameItem.
			if (itemType == ItemType.FiveMoreSteps) {
				ItemStateDate addMoves = new ItemStateDate();
				addMoves.useInGame = true;
				GameManager.Instance().ItemSystem.UseItem(ItemType.FiveMoreSteps, addMoves);
			}
			else {
				if (itemType == ItemType.Hammer) {
					TileGameManager.Instance.gameStateEnum = GameStateEnum.UseHammerItem;
				} else if (itemType == ItemType.HorizontalMagicStick) {
					TileGameManager.Instance.gameStateEnum = GameStateEnum.UseHorizontalMagicStickItem;
				} else if (itemType == ItemType.VerticalMagicStick) {
					TileGameManager.Instance.gameStateEnum = GameStateEnum.UseVerticalMagicStickItem;
				} else if (itemType == ItemType.CrossMagicStick) {
					TileGameManager.Instance.gameStateEnum = GameStateEnum.UseCrossMagicStickItem;
				} else if (itemType == ItemType.SwappingItem) {
					TileGameManager.Instance.gameStateEnum = GameStateEnum.UseSwappingItem;
				}
				
				// Targeted items set the tile mode and pulse their button in a loop, started only
				// if it isn't already curving.
				if (!IsCurving(go))
				{
					CurveInfo info2 = new CurveInfo();
					info2.tranObj = go.transform;
					info2.timeObj = 0.8f;
					info2.curveObj = CurveLibrary.Instance.curve02;
					PlayCurveLoop(info2);
				}
			}
		}
	}
	
	
	/// <summary>
	/// The payload must be an ItemUseStatic, otherwise the cast throws. It ends any item mode,
	/// applies the item's effect to counters, blood or score, and, unless the game ended, stops
	/// every pulse. It then lowers the used item's button count by one, floored at 0.
	/// </summary>
	void OnUsedGameItem(object obj)
	{
		if (obj == null) {
			return;
		}
		TileGameManager.Instance.gameStateEnum = GameStateEnum.None;
		
		ItemUseStatic result = (ItemUseStatic)obj;
		ItemType itemType = result.itemType;
		if (itemType == ItemType.FiveMoreSteps && _levelInfoData.countType == CountEnum.Moves) {
			int steps = 5;
			typeCount += steps;
			typeLeft += steps;
			
			EffectLibrary.GetInstance().MoreStep(_rightTop.position);
			_typeCountLabel.text = typeLeft.ToString();
			_typeLabel.text = Language.Get("MenuPanel.Label.moves");
		}
		else if (itemType == ItemType.FiveMoreTime && _levelInfoData.countType == CountEnum.Times) {
			int times = 5;
			typeCount += times;
			typeLeft += times;
			_typeCountLabel.text = typeLeft.ToString();
			_typeLabel.text = Language.Get("MenuPanel.Label.timed");
		}
		else if (itemType == ItemType.Hammer || itemType == ItemType.HorizontalMagicStick ||
			itemType == ItemType.VerticalMagicStick || itemType == ItemType.CrossMagicStick) {
		}
		else if (itemType == ItemType.SwappingItem) {
			TileGameManager.Instance.ClearSwapping();
		}
		else if (itemType == ItemType.ResurrectionInGame) {
			_hamsterTool.AddStateObj(result.addBlood, _levelInfoData.hamsterBlood);
			
			int _steps = result.addMoves;
			typeCount += _steps;
			typeLeft += _steps;
			_typeCountLabel.text = typeLeft.ToString();
			_typeLabel.text = Language.Get("MenuPanel.Label.moves");
		}
		else if (itemType == ItemType.RaiseTenPerDestroyer) {
			// The label and progress bar take addToScore as the new total. The score field keeps
			// its value.
			_scoreLabel.text = result.addToScore.ToString();
			_scoreProcessComponent.UpdateScoreProcess(result.addToScore);
		}
		if (result.inGameEnd)
			return;
		for (int i = 0;i < _levelItemComponentList.Count;i++)
		{
			CancelPlayCurve(_levelItemComponentList[i].gameObject);
			_levelItemComponentList[i].transform.localScale = Vector3.one;
			if (_levelItemComponentList[i].itemType == itemType)
			{
				int count = _levelItemComponentList[i].ItemCount - 1;
				if (count < 0)
					count = 0;
				_levelItemComponentList[i].ItemCount = count;
			}
		}
	}
	/// <summary>
	/// Same effects as OnUsedGameItem, but the button counts are left unchanged.
	/// </summary>
	void OnUsedGameItemGuide(object obj)
	{
		if (obj == null) {
			return;
		}
		TileGameManager.Instance.gameStateEnum = GameStateEnum.None;
		
		ItemUseStatic result = (ItemUseStatic)obj;
		ItemType itemType = result.itemType;
		if (itemType == ItemType.FiveMoreSteps && _levelInfoData.countType == CountEnum.Moves) {
			int steps = 5;
			typeCount += steps;
			typeLeft += steps;
			
			EffectLibrary.GetInstance().MoreStep(_rightTop.position);
			_typeCountLabel.text = typeLeft.ToString();
			_typeLabel.text = Language.Get("MenuPanel.Label.moves");
		}
		else if (itemType == ItemType.FiveMoreTime && _levelInfoData.countType == CountEnum.Times) {
			int times = 5;
			typeCount += times;
			typeLeft += times;
			_typeCountLabel.text = typeLeft.ToString();
			_typeLabel.text = Language.Get("MenuPanel.Label.timed");
		}
		else if (itemType == ItemType.Hammer || itemType == ItemType.HorizontalMagicStick ||
			itemType == ItemType.VerticalMagicStick || itemType == ItemType.CrossMagicStick) {
		}
		else if (itemType == ItemType.SwappingItem) {
			TileGameManager.Instance.ClearSwapping();
		}
		else if (itemType == ItemType.ResurrectionInGame) {
			_hamsterTool.AddStateObj(result.addBlood, _levelInfoData.hamsterBlood);
			
			int _steps = result.addMoves;
			typeCount += _steps;
			typeLeft += _steps;
			_typeCountLabel.text = typeLeft.ToString();
			_typeLabel.text = Language.Get("MenuPanel.Label.moves");
		}
		else if (itemType == ItemType.RaiseTenPerDestroyer) {
			_scoreLabel.text = result.addToScore.ToString();
			_scoreProcessComponent.UpdateScoreProcess(result.addToScore);
		}
		if (result.inGameEnd)
			return;
		for (int i = 0;i < _levelItemComponentList.Count;i++)
		{
			CancelPlayCurve(_levelItemComponentList[i].gameObject);
			_levelItemComponentList[i].transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// The payload must be a boxed int, since unboxing to any other type throws. Only the first
	/// button of that type is refreshed from ItemSystem.
	/// </summary>
	void OnRefreshGameItem(object obj)
	{
		if (obj == null) {
			return;
		}
		ItemType itemType = (ItemType)(int) obj;
		for (int i = 0;i < _levelItemComponentList.Count;i++)
		{
			if (_levelItemComponentList[i].itemType == itemType)
			{
				_levelItemComponentList[i].ItemCount = GameManager.Instance().ItemSystem.GetItemCount(itemType);
				return;
			}
		}
	}
	
	/// <summary>
	/// Maps rounds left to anger, where fewer rounds mean more anger, and round is clamped to
	/// maxRound. With maxRound 3, round 1 gives 2 and round 5 gives 0. A negative round returns -1.
	/// Returning the same value as the previous call increments _advancedAttack.
	/// </summary>
	int AngryValue(int round)
	{
		int _value = 0;
		if (round < 0)
			return -1;
		
		if (round > maxRound) {
			round = maxRound;
		}
		
		_value = maxRound - round;
		if (_value == _currRoundValue) {
			_advancedAttack++;
		}
		_currRoundValue = _value;
		return _value;
	}
	
	/// <summary>
	/// Parses "type/count" pairs separated by ';' into models. "3/10;5/2" gives type 3 count 10 and
	/// type 5 count 2. An empty string gives an empty list. An entry without '/' or with
	/// non-numeric parts throws.
	/// </summary>
	List<ItemCollectModel> TileStringToCollectList(string _str)
	{
		List<ItemCollectModel> _list = new List<ItemCollectModel>();
		if (_str == string.Empty) {
			return _list;
		}
		string[] _array = _str.Split(new Char[]{';'});
		for (int i = 0; i < _array.Length; i++) {
			string[] _item = _array[i].Split('/');
			ItemCollectModel _model = new ItemCollectModel();
			_model.itemType = (ItemTypeEnum)Int32.Parse (_item[0]);
			_model.itemCount = Int32.Parse(_item[1]);
			_list.Add (_model);
		}
		return _list;
	}
	
	/// <summary>
	/// Removing a handler that isn't subscribed has no effect on standard events, so running both
	/// Close and OnDestroy is harmless.
	/// </summary>
	void OnDestroy()
	{
		TileGameManager.Instance.OnConditionChangeEvent -= OnConditionChange;
		
		TileGameManager.Instance.OnIceChangeEvent -= OnIceChange;
		
		TileGameManager.Instance.OnStoneChangeEvent -= OnStoneChange;
		
		TileGameManager.Instance.OnCollectionChangeEvent -= OnCollectionChange;
		
		TileGameManager.Instance.OnShowNoMatchedEvent -= OnShowNoMatched;
		
		TileGameManager.Instance.OnShowAwardTimeEvent -= OnShowAwardTime;
		
		TileGameManager.Instance.OnTimeChangedEvent -= OnTimeChanged;
		
		TileGameManager.Instance.OnLeftCountEvent -= OnLeftCount;
	}
	
	public override void Close ()
	{
		TileGameManager.Instance.OnConditionChangeEvent -= OnConditionChange;
		
		TileGameManager.Instance.OnIceChangeEvent -= OnIceChange;
		
		TileGameManager.Instance.OnStoneChangeEvent -= OnStoneChange;
		
		TileGameManager.Instance.OnCollectionChangeEvent -= OnCollectionChange;
		
		TileGameManager.Instance.OnShowNoMatchedEvent -= OnShowNoMatched;
		
		TileGameManager.Instance.OnShowAwardTimeEvent -= OnShowAwardTime;
		
		TileGameManager.Instance.OnTimeChangedEvent -= OnTimeChanged;
		
		TileGameManager.Instance.OnLeftCountEvent -= OnLeftCount;
		
		base.Close ();
	}

	/// <summary>
	/// Projects world anchors to screen pixels with the battle camera, where y counts up from the
	/// screen bottom. It then uses each y as the matching UIAnchor's vertical pixel offset, so the
	/// label and blood groups line up with the battle view.
	/// </summary>
	private void SetMiddleGroupPos()
	{
		Vector3 b = _battleCamera.WorldToScreenPoint(_screenBottom.position);
		_labelGroup.GetComponent<UIAnchor>().pixelOffset.y = b.y;
		
		Vector3 screenPosofBlood = _battleCamera.WorldToScreenPoint(_bloodPos.position);
		_bloodGroup.GetComponent<UIAnchor>().pixelOffset.y = screenPosofBlood.y;
	}
}
