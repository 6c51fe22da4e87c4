/*
 * Tracks a match-3 level's win conditions, reports when the level is won or lost, and handles
 * in-level purchases that extend play. On scene load it builds the level record either from saved
 * config or from the scene's ConditionConfig, and writes it back through ConfigContext. It then
 * builds the target object _winData a short delay later. Board events from TileGameManager update
 * _winData and _currentData, then GameJudge starts a coroutine that waits for the board to settle
 * before choosing to win, lose or offer an item. Win and lose paths set isGameOver, show panels,
 * save progress and finally call Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConditionManager : MonoBehaviour
{
	/// <summary>
	/// Returns the instance whose Awake ran most recently, or null before any has run.
	/// </summary>
	internal static ConditionManager Instance
	{
		get
		{ 
			return ConditionManager._instance;
		}
	}

	// Use this for initialization
	void Awake() {
		// Every TileGameManager subscription below needs TileGameManager.Instance to exist when
		// this Awake runs; OnDisable removes the same handlers.
		_instance = this;
		Loader.OnLevelLoadingCompleteEvent += new Loader.sceneLoadingHandler(OnLevelLoadingComplete);
		TileGameManager.Instance.OnConditionAfterMoveChangeEvent += new TileGameManager.ConditionAfterMoveChangeHandler(OnConditionChanged);
		TileGameManager.Instance.OnCollectionChangeEvent += new TileGameManager.CollectionChangeHandler(OnCollectionChanged);
		TileGameManager.Instance.OnIceChangeEvent += new TileGameManager.IceChangeHandler(OnIceChanged);
		TileGameManager.Instance.OnStoneChangeEvent += new TileGameManager.StoneChangeHandler (OnStoneChanged);
		TileGameManager.Instance.OnTimeChangedEvent += new TileGameManager.TimeChangedHandler(OnTimeChanged);
		TileGameManager.Instance.OnWinScoreCheckOverEvent += new TileGameManager.WinScoreCheckOverHandler(OnWinScoreCheckOver);
	}
		
	void Start() {
		// The match uses Contains, not a prefix test. The ID is the name minus its first three
		// characters, so a scene named "Lv_7" gives currentID "7". Scenes with other names, apart
		// from the four excluded ones, are set up only from the scene's ConditionConfig.
		if (Application.loadedLevelName.Contains ("Lv")) {
			TileGameManager.Instance.currentID = Application.loadedLevelName.Substring (3);
			if(TileGameManager.Instance.loadFromConfig) {
				InitPlayerInfoByConfig ();
			}
			else {
				InitPlayerInfoByEditor ();
			}
		} else if (!Application.loadedLevelName.Equals ("StartGame") && !Application.loadedLevelName.Equals("UITest") && !Application.loadedLevelName.Equals("LoaderScene") && !Application.loadedLevelName.Equals("Empty")) {
			InitPlayerInfoByEditor ();
		}
	}

	private void InitPlayerInfoByEditor() {
		isGameOver = false;
		isAward = false;
		GetWinConditionByScene();
		_playerLevelData.starStage = GetStarModel(ConditionConfig.Instance.oneStar, ConditionConfig.Instance.twoStar, ConditionConfig.Instance.threeStar);
		GetLevelDataByScene();
		SetWinData ();
	}

	/// <summary>
	/// Unlike Start, this does not set currentID, so the config path looks up whatever ID is
	/// already stored on TileGameManager.
	/// </summary>
	private void OnLevelLoadingComplete() {
		if (Application.loadedLevelName.Contains ("Lv")) {
			if(TileGameManager.Instance.loadFromConfig) {
				InitPlayerInfoByConfig ();
			}
			else {
				InitPlayerInfoByEditor ();
			}
		}
	}

	/// <summary>
	/// isGameOver and isAward are cleared here and in InitPlayerInfoByEditor, not in Reset, so they
	/// stay set from the end of one level until the next level is initialised.
	/// </summary>
	private void InitPlayerInfoByConfig() {
		isGameOver = false;
		isAward = false;
		_playerLevelData = ConfigContext.Instance.GetLevelInfoByID (TileGameManager.Instance.currentID);
		TileGameManager.Instance.levelInfoData = _playerLevelData;
		GetWinConditionByData();
		List<StarStageModel> _sl = _playerLevelData.starStage;
		// The fallback takes effect through GetStarModel's call to SaveStarStage, which stores the
		// new three-entry list on _playerLevelData and saves it. The list assigned to _sl is not
		// read again.
		if (_sl == null || _sl.Count != 3) {
			_sl = GetStarModel (ConditionConfig.Instance.oneStar, ConditionConfig.Instance.twoStar, ConditionConfig.Instance.threeStar);
		}
		SetWinData ();
	}

	/// <summary>
	/// Builds the one-, two- and three-star thresholds in that order, so index 0 is always the
	/// one-star score that GetWinCondition uses as the default pass score. It also persists them as
	/// a side effect.
	/// </summary>
	List<StarStageModel> GetStarModel(int oneSt, int twoSt, int threeSt) {
		List<StarStageModel> _startageList = new List<StarStageModel>();
		StarStageModel one = new StarStageModel ();
		one.starType = StarStageEnum.OneStar;
		one.starScore = oneSt;
		StarStageModel two = new StarStageModel ();
		two.starType = StarStageEnum.TwoStar;
		two.starScore = twoSt;
		StarStageModel three = new StarStageModel ();
		three.starType = StarStageEnum.ThreeStar;
		three.starScore = threeSt;
		_startageList.Add (one);
		_startageList.Add (two);
		_startageList.Add (three);
		SaveStarStage (_startageList);
		return _startageList;
	}

	/// <summary>
	/// Writes the list to both the live level record and the saved level info, keeping them in
	/// step.
	/// </summary>
	void SaveStarStage(List<StarStageModel> starStage) {
		TileGameManager.Instance.levelInfoData.starStage = starStage;
		_playerLevelData.starStage = starStage;
		ConfigContext.Instance.SaveLevelInfo (_playerLevelData);
	}

	/// <summary>
	/// Copies the scene's level settings into the level record and into TileGameManager's copy,
	/// then saves. It is only called on the editor path.
	/// </summary>
	void GetLevelDataByScene() {
		_playerLevelData.levelType = ConditionConfig.Instance.levelType;
		_playerLevelData.countType = ConditionConfig.Instance.countType;
		_playerLevelData.enemyType = ConditionConfig.Instance.choseEnemy;
		_playerLevelData.tileElementCount = ConditionConfig.Instance.tileElementCount;
		_playerLevelData.enemyBlood = ConditionConfig.Instance.enemyBlood;
		_playerLevelData.hamsterBlood = ConditionConfig.Instance.hamsterBlood;
		_playerLevelData.evilnessAttackList = ConditionConfig.Instance.evilnessAttackList;
		TileGameManager.Instance.levelInfoData.levelType = _playerLevelData.levelType;
		TileGameManager.Instance.levelInfoData.countType = _playerLevelData.countType;
		TileGameManager.Instance.levelInfoData.enemyType = _playerLevelData.enemyType;
		TileGameManager.Instance.levelInfoData.tileElementCount = _playerLevelData.tileElementCount;
		TileGameManager.Instance.levelInfoData.enemyBlood = _playerLevelData.enemyBlood;
		TileGameManager.Instance.levelInfoData.hamsterBlood = _playerLevelData.hamsterBlood;
		TileGameManager.Instance.levelInfoData.evilnessAttackList = _playerLevelData.evilnessAttackList;
		ConfigContext.Instance.SaveLevelInfo (_playerLevelData);
	}

	/// <summary>
	/// Turns the saved levelTarget text map into condition objects. Numeric values go through
	/// int.Parse, so a non-numeric string throws FormatException. Collect values are parsed by
	/// ConditionConfig.ItemStringToList and copied item by item. Keys that match none of the five
	/// branches are skipped.
	/// </summary>
	void GetWinConditionByData() {
		List<WinConditionData> conditionList = new List<WinConditionData> ();
		Dictionary<ConditionEnum,string> tempDic = _playerLevelData.levelTarget;
		foreach(KeyValuePair<ConditionEnum,string> kvp in tempDic) {
			WinConditionData condition = new WinConditionData ();
			if (kvp.Key == ConditionEnum.Moves) {
				condition.conditionType = ConditionEnum.Moves;
				condition.moves = int.Parse (kvp.Value);
				conditionList.Add (condition);
			} else if (kvp.Key == ConditionEnum.Score) {
				condition.conditionType = ConditionEnum.Score;
				condition.scores = int.Parse (kvp.Value);
				conditionList.Add (condition);
			} else if (kvp.Key == ConditionEnum.Timed) {
				condition.conditionType = ConditionEnum.Timed;
				condition.timeRemain = int.Parse (kvp.Value);
				conditionList.Add (condition);
			} else if (kvp.Key == ConditionEnum.DestroyIce) {
				condition.conditionType = ConditionEnum.DestroyIce;
				condition.iceDestroiedCount = int.Parse (kvp.Value);
				conditionList.Add (condition);
			} else if (kvp.Key == ConditionEnum.Collect) {
				condition.conditionType = ConditionEnum.Collect;
				List<ItemCollectModel> tempItemList = ConditionConfig.ItemStringToList(kvp.Value);
				for(int i = 0;i < tempItemList.Count;i ++) {
					ItemCollectModel item = new ItemCollectModel();
					item.itemType = tempItemList[i].itemType;
					item.itemCount = tempItemList[i].itemCount;
					condition.itemList.Add(item);
				}
				conditionList.Add (condition);
			}
		}
		// If no key produced a condition, the scene's ConditionConfig list is used instead, and
		// the saved levelTarget is overwritten with it.
		if (conditionList != null && conditionList.Count > 0) {
			_winConditions = conditionList;
		} else {
			GetWinConditionByScene ();
		}
	}

	/// <summary>
	/// Uses the scene's condition list and serialises it back into a levelTarget map for saving.
	/// DestroyIce conditions are used in play but are not written to the map. Dictionary.Add throws
	/// ArgumentException if the list holds two conditions of the same type.
	/// </summary>
	void GetWinConditionByScene() {
		_winConditions = ConditionConfig.Instance.winConditions;
		Dictionary<ConditionEnum,string> tempDic = new Dictionary<ConditionEnum, string> ();
		for (int i = 0; i < _winConditions.Count; i ++) {
			if(_winConditions[i].conditionType == ConditionEnum.Moves) {
				tempDic.Add(ConditionEnum.Moves, _winConditions[i].moves.ToString());
			}
			else if(_winConditions[i].conditionType == ConditionEnum.Score) {
				tempDic.Add(ConditionEnum.Score, _winConditions[i].scores.ToString());
			}
			else if(_winConditions[i].conditionType == ConditionEnum.Timed) {
				tempDic.Add(ConditionEnum.Timed, _winConditions[i].timeRemain.ToString());
			}
			else if(_winConditions[i].conditionType == ConditionEnum.Collect) {	
				string collectString = string.Empty;
				collectString = ConditionConfig.ItemListToString(_winConditions[i].itemList);
				tempDic.Add(ConditionEnum.Collect, collectString);
			}
		}
		if (tempDic != null) {
			SaveWinConditions(tempDic);
		}
	}

	void SaveWinConditions(Dictionary<ConditionEnum, string> _winDictionary) {
		_playerLevelData.levelTarget = _winDictionary;
		TileGameManager.Instance.levelInfoData.levelTarget = _winDictionary;
		ConfigContext.Instance.SaveLevelInfo (_playerLevelData);
	}

	/// <summary>
	/// The rebuild runs 0.1 s later through ScheduledTaskManager. Until then, events test against
	/// the previous _winData. The old object is reset before it is replaced.
	/// </summary>
	void SetWinData() {
		ScheduledTaskManager.main.WaitFor(0.1f).Then (
			delegate() {
				_winData.ResetMe ();
				_winData = GetWinCondition ();
				// IsScoreSimple is computed once here. NoBattleGameJudge reads it to pick its
				// score-only path.
				_winData.IsScoreSimple = _winData.ScoreSimple ();
			});
	}

	WinConditionData GetWinCondition() {
		WinConditionData _winData = new WinConditionData ();
		// The pass score is the first star threshold, unless the level names a score goal. That index is only guaranteed by
		// GetStarModel's three-entry list.
		_winData.scores = _playerLevelData.starStage[0].starScore;
		// The board's ice and stone counts are used as targets only when ConditionConfig enables
		// collecting them. A DestroyIce condition in the loop overrides the ice count.
		if (ConditionConfig.Instance.collectIce) {
			_winData.iceDestroiedCount = TileGameManager.Instance.GetIceCount();
		}
		if (ConditionConfig.Instance.collectStone) {
			_winData.stoneDestroiedCount = TileGameManager.Instance.GetStoneCount();
		}
		// Moves sets both _typeCount and _defaultTypeCount, while Timed sets only _typeCount. A
		// 20-move level gives 20 for both, and a 60-second level gives _typeCount 60 and leaves
		// _defaultTypeCount at 0. A Score condition replaces the star-based pass score.
		for(int i = 0;i < _winConditions.Count;i ++) {
			if(_winConditions[i].conditionType == ConditionEnum.Moves) {
				_winData.moves = _winConditions[i].moves;
				_typeCount = _winConditions[i].moves;
				_defaultTypeCount = _winConditions[i].moves;
			}
			else if(_winConditions[i].conditionType == ConditionEnum.Timed) {
				_winData.timeRemain = _winConditions[i].timeRemain;
				_typeCount = _winConditions[i].timeRemain;
			}
			else if(_winConditions[i].conditionType == ConditionEnum.Collect) {
				// This is a new list holding the same item objects, so the item objects themselves
				// are shared with the condition.
				_winData.itemList = new List<ItemCollectModel>(_winConditions[i].itemList);
			}
			else if(_winConditions[i].conditionType == ConditionEnum.Score) {
				_winData.scores = _winConditions[i].scores;
			}
			else if(_winConditions[i].conditionType == ConditionEnum.DestroyIce) {
				_winData.iceDestroiedCount = _winConditions[i].iceDestroiedCount;
			}
		}
		return _winData;
	}
	/// <summary>
	/// 中途升级，延长引导窗体上的分数。
	/// </summary>
	public void RaiseScoreInCondition () {
		// Read only by WinGameSetting, which adds 10% to the final score. Reset clears the flag.
		_raiseScore = true;
	}

	/// <summary>
	/// 中途升级，增加进度条上的步数。
	/// </summary>
	/// <param name="count">Count.</param>
	public void AddMovesInCondition (int count) {
		// Only levels counted in moves accept extra moves. The target rises, _typeCount rises with
		// it, and _defaultTypeCount is left unchanged.
		if(_playerLevelData.countType != CountEnum.Moves) {
			return;
		}
		_winData.moves += count;
		_winData.TestResult(_currentData);
		_typeCount += count;
		ItemUseStatic _ius = new ItemUseStatic();
		_ius.itemType = ItemType.FiveMoreSteps;
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItem, _ius);
		// Setting the state to None lets tiles move again after OnConditionChanged or a win or
		// lose path set CantMoveTiles.
		TileGameManager.Instance.gameStateEnum = GameStateEnum.None;
	}

	/// <summary>
	/// 同上。
	/// </summary>
	/// <param name="count">Count.</param>
	public void AddTimeInCondition (int count) {
		// Only timed levels accept this. Unlike AddMovesInCondition, it does not change
		// gameStateEnum.
		if(_playerLevelData.countType != CountEnum.Times) {
			return;
		}
		_winData.timeRemain += count;
		_winData.TestTimeResult(_currentData.timeRemain);
		_typeCount += count;
		ItemUseStatic _ius = new ItemUseStatic();
		_ius.itemType = ItemType.FiveMoreTime;
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItem, _ius);
	}

	/// <summary>
	/// 中途升级，买完三个怪物血增加3条血。
	/// </summary>
	public void AddBloodInCondition () {
		// Heals the hamster by three of the enemy type's default attacks, capped at the level's
		// maximum. It then grants moves, counted one of two ways depending on whether the cap was
		// hit.
		if(_playerLevelData.levelType != LevelEnum.Battle) {
			return;
		}
		int tempHurtCounts = 3;
		float hurtFloat = 0;
		if(_playerLevelData.enemyType == EnemyEnum.Evilness) {
			hurtFloat = ConfigContext.Instance.configFiles.scorePoint.defaultEvilnessAttack;
		}
		else {
			hurtFloat = ConfigContext.Instance.configFiles.scorePoint.defaultDogAttack;
		}
		float hurtValue = hurtFloat * tempHurtCounts;
		bool bloodIsMax = false;
		// With a max of 100, current blood 80 and an attack of 10, 80 + 30 exceeds 100, so blood
		// is set to 100 and bloodIsMax is true.
		if (TileGameManager.Instance.hamsterBlood + hurtValue > _playerLevelData.hamsterBlood) {
			bloodIsMax = true;
			TileGameManager.Instance.hamsterBlood = _playerLevelData.hamsterBlood;
		}
		else {
			TileGameManager.Instance.hamsterBlood += hurtValue;
		}
		int addMoves = 0;
		if (bloodIsMax) {
			// Worked example: _typeCount 25, _currentData.moves 25 and _defaultTypeCount 20 give
			// currentCost 0 and addMoves 20.
			int currentCost = _typeCount - _currentData.moves;
			addMoves = _defaultTypeCount - currentCost;
		}
		else {
			int resistCount = 0;
			float remainBlood = TileGameManager.Instance.hamsterBlood;
			if(_playerLevelData.evilnessAttackList == null || _playerLevelData.evilnessAttackList.Count <= 0) {
				// With no attack list, the moves come from TileGameManager's _defaultAttack, three
				// times over. A single entry is also multiplied by three.
				addMoves = tempHurtCounts * TileGameManager.Instance._defaultAttack;
			}
			else if(_playerLevelData.evilnessAttackList.Count == 1) {
				addMoves = tempHurtCounts * _playerLevelData.evilnessAttackList[0];
			}
			else {
				// Walks the attack list cyclically once per hurtFloat of remaining blood. Blood
				// 30, hurtFloat 10 and list [2,3] add 2, 3, 2, for 7 moves. The loop only ends
				// once remainBlood reaches 0 or below, so it depends on hurtFloat being positive.
				while (remainBlood > 0) {
					addMoves += _playerLevelData.evilnessAttackList[resistCount];
					if(_playerLevelData.evilnessAttackList.Count == resistCount + 1) {
						resistCount = 0;
					}
					else {
						resistCount ++;
					}
					remainBlood -= hurtFloat;
				}
			}
		}
		// The moves are added whatever the level's countType. The hamster returns to idle, the UI
		// is told about the resurrection, and tile movement is unlocked.
		_winData.moves += addMoves;
		_winData.TestResult (_currentData);
		_typeCount += addMoves;
		NotifyUtil.SendNotifyToHamster ("Idle", null);
		ItemUseStatic _ius = new ItemUseStatic();
		_ius.itemType = ItemType.ResurrectionInGame;
		_ius.inGameEnd = true;
		_ius.addBlood = TileGameManager.Instance.hamsterBlood;
		_ius.addMoves = addMoves;
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItem, _ius);
		TileGameManager.Instance.gameStateEnum = GameStateEnum.None;
	}

	/// <summary>
	/// 当前需要收集的item消除后触发,判断是否达成目标。
	/// </summary>
	void OnCollectionChanged(List<ItemCollectModel> collectList) {
		// inUsingItem blocks all progress updates while a purchase panel is open, so collections
		// during that time are not counted.
		if (isGameOver || inUsingItem) {
			return;
		}
		_winData.TestCollectResult (collectList);
	}

	/// <summary>
	/// 当需要消除的冰块被消除后触发,判断是否达成收集目标。
	/// </summary>
	void OnIceChanged(int count) {
		if (isGameOver || inUsingItem) {
			return;
		}
		_winData.TestIceResult (count);
    }
    /// <summary>
    /// 当需要消除的石头被消除后触发,判断是否达成收集目标。
    /// </summary>
    private void OnStoneChanged(int count) {
        if (isGameOver || inUsingItem) {
            return;
        }
        _winData.TestStoneResult(count);
    }
	/// <summary>
	/// 当血条触发时调用，判断怪物是否死亡。
	/// </summary>
	public void OnBloodChanged() {
		if (isGameOver || inUsingItem) {
			return;
		}
		GameJudge ();
	}

	/// <summary>
	/// 当游戏中计时变化时触发。
	/// </summary>
	void OnTimeChanged(int time) {
		if (isGameOver || inUsingItem) {
			return;
		}
		_winData.TestTimeResult (time);
		// Once time runs out, tiles are locked before judging, so no further moves change the
		// result.
		if (!_winData.HasTimes) {
			TileGameManager.Instance.gameStateEnum = GameStateEnum.CantMoveTiles;
		}
		_currentData.timeRemain = time;
		GameJudge ();
	}

	/// <summary>
	/// 消除目标触发后，把当前剩余条件和分数替换，判断胜负。
	/// </summary>
	void OnConditionChanged(WinConditionData condition) {
		// TestResult runs before any game-over check; only GameJudge below is guarded.
		// _currentData stores the latest reported moves and score for later win checks and move
		// arithmetic.
		_winData.TestResult (condition);
		if (_playerLevelData.countType == CountEnum.Moves && !_winData.HasMoves) {
			TileGameManager.Instance.gameStateEnum = GameStateEnum.CantMoveTiles;
		}
		_currentData.moves = condition.moves;
		_currentData.scores = condition.scores;
        GameJudge ();
	}

	/// <summary>
	/// Captures HasMoves or HasTimes now and passes it in. The coroutine keeps this value even
	/// after its waits, so a later change is seen only by the next call.
	/// </summary>
	void GameJudge() {
		if (isGameOver || inUsingItem) {
			return;
		}
		if (_playerLevelData.countType == CountEnum.Moves) {
			if(_playerLevelData.levelType == LevelEnum.Battle) {
				StartCoroutine(BattleGameJudge(_winData.HasMoves, true));
			}
			else {
				StartCoroutine(NoBattleGameJudge(_winData.HasMoves, true));
			}
		}
		else {
			if(_playerLevelData.levelType == LevelEnum.Battle) {
				StartCoroutine(BattleGameJudge(_winData.HasTimes, false));
			}
			else {
				StartCoroutine(NoBattleGameJudge(_winData.HasTimes, false));
			}
		}
	}

	/// <summary>
	/// Setting inUsingItem blocks every judge, handler and end path until Reset clears it. The
	/// panel shown depends on whether the player already owns the item.
	/// </summary>
	void UseItemToContinue (ItemType _type) {
		if (isGameOver || inUsingItem) {
			return;
		}
		inUsingItem = true;
        WindowInfo wif = new WindowInfo();
		wif.shopTypeEnum = ShopTypeEnum.Item;
		wif.itemType = _type;
		wif.levelInfoData = _playerLevelData;
		wif.winConditionData = _winData;
		if(GameManager.Instance().ItemSystem.HasItem(_type)) {
            PanelController.DisplayPanel(UIPanelEnum.SureUsePanel, wif);
		}
		else {
			PanelController.DisplayPanel(UIPanelEnum.FailureReasonPanel, wif);
		}
		if (TileGameManager.Instance.levelInfoData.levelType == LevelEnum.Battle) {
			ScheduledTaskManager.main.WaitFor(0.5f).Then (
				delegate() {
					NotifyUtil.SendNotifyToHamster ("Depression", null);
				});
		}
	}

	IEnumerator NoBattleGameJudge(bool hasLeft, bool byMoves) {
		if (isGameOver || inUsingItem) {
			yield break;
		}
		// After a 0.1 s pause, waits frame by frame until every board animation and item-receiving
		// flag is clear. It then rechecks the guards, since the game may have ended meanwhile.
		yield return new WaitForSeconds (0.1f);
		while (TileGameManager.Instance.destroying || TileGameManager.Instance.tileMerge.merging || TileGameManager.Instance.isInTriggerSpecialCheckRoutine || TileGameManager.Instance.isSliding || TileGameManager.Instance.isDroping || TileGameManager.Instance.isInMergePostCheckRoutine || TileGameManager.Instance.isTileMoveing || TileGameManager.Instance.InItemRecieving()) {
			yield return null;
		}
		if (isGameOver || inUsingItem) {
			yield break;
		}
		if (!hasLeft) {
			// Score-only levels are judged on score alone. If special tiles remain, ArchieveGoal
			// runs them first; otherwise the level ends at once. If the score is missed, move
			// levels offer five more steps and timed levels lose.
			if (_winData.IsScoreSimple) {
				if (_winData.IsAchieveScore) {
					if (TileGameManager.Instance.CheckTileHasSpecial()) {
						ArchieveGoal (true);
					} else {
						EndGameDirectly (true);
					}
					yield break;
				}
				if (byMoves) {
					UseItemToContinue (ItemType.FiveMoreSteps);
				} else {
					EndGameDirectly (false);
				}
				yield break;
			}
			if (_winData.IsAchieveItem && _winData.IsAchieveIceDestroied && _winData.IsAchieveStoneDestroied && _winData.IsAchieveScore) {
				if (TileGameManager.Instance.CheckTileHasSpecial ()) {
					ArchieveGoal (true);
				} else {
					EndGameDirectly (true);
				}
				yield break;
			}
			if (byMoves) {
				UseItemToContinue(ItemType.FiveMoreSteps);
			} else {
				EndGameDirectly(false);
			}
			yield break;
		}
		// While moves or time remain, only levels with more than a score goal can win early;
		// score-only levels play on until they run out.
		if(!_winData.IsScoreSimple && _winData.IsAchieveItem && _winData.IsAchieveIceDestroied && _winData.IsAchieveStoneDestroied && _winData.IsAchieveScore) {
			ArchieveGoal (true);
			yield break;
		}
	}

	IEnumerator BattleGameJudge(bool hasLeft, bool byMoves) {
		if (isGameOver || inUsingItem) {
			yield break;
		}
		yield return new WaitForSeconds (0.1f);
		while (TileGameManager.Instance.destroying || TileGameManager.Instance.tileMerge.merging || TileGameManager.Instance.isInTriggerSpecialCheckRoutine || TileGameManager.Instance.isSliding || TileGameManager.Instance.isDroping || TileGameManager.Instance.isInMergePostCheckRoutine || TileGameManager.Instance.isTileMoveing || TileGameManager.Instance.InItemRecieving()) {
			yield return null;
		}

		// Also waits for any enemy death animation, so enemyBlood and enemyWillDie below are read
		// after it finishes.
		while (TileGameManager.Instance.enemyDying) {
			yield return null;
		}

		if (isGameOver || inUsingItem) {
			yield break;
		}
		if (!hasLeft) {
			//doValidation
			if (TileGameManager.Instance.enemyBlood <= 0 && _winData.IsAchieveItem && _winData.IsAchieveIceDestroied && _winData.IsAchieveStoneDestroied && _winData.IsAchieveScore) {
				if (TileGameManager.Instance.CheckTileHasSpecial ()) {
					Debug.Log ("noLeft ArchieveGoal---Win " + isGameOver);
					ArchieveGoal (true);
				} else {
					Debug.Log ("noLeft EndGameDirectly---Win " + isGameOver);
					EndGameDirectly (true);
				}
				yield break;
			}
			else if(TileGameManager.Instance.enemyWillDie) {
				Debug.Log ("noLeft EndGameDirectly---Lose " + isGameOver);
				EndGameDirectly(false);
				yield break;
			}
			while(TileGameManager.Instance.hamsterDying) {
				yield return null;
			}
			Debug.Log ("noLeft UseItemToContinue---Lose " + inUsingItem);
			UseItemToContinue (ItemType.ResurrectionInGame);
		} else {
			//doValidation
			if (TileGameManager.Instance.enemyBlood <= 0 && _winData.IsAchieveItem && _winData.IsAchieveIceDestroied && _winData.IsAchieveStoneDestroied) {
				// With moves or time left, a dead enemy and met item, ice and stone goals end the
				// level through ArchieveGoal. The score then decides whether isWin is true.
				if (_winData.IsAchieveScore) {
					Debug.Log ("hasLeft ArchieveGoal---Win " + isGameOver);
					ArchieveGoal (true);
				} else {
					Debug.Log ("hasLeft ArchieveGoal---Lose " + isGameOver);
					ArchieveGoal (false);
				}
				yield break;
			}
			if (TileGameManager.Instance.hamsterBlood <= 0) {
				Debug.Log ("hasLeft UseItemToContinue---Lose " + isGameOver);
				UseItemToContinue (ItemType.ResurrectionInGame);
				yield break;
			}
		}
	}

	/// <summary>
	/// 判断到了胜利或者失败的指定值。
	/// </summary>
	void ArchieveGoal (bool isWin) {
		// The remaining count is _typeCount minus the current moves or time, floored at 0. With
		// none left and no special tiles, the result is decided at once. Otherwise
		// TileGameManager.ToCheckSpecial runs, and OnWinScoreCheckOver is also subscribed to its
		// OnWinScoreCheckOverEvent in Awake.
		if (isGameOver || inUsingItem) {
			return;
		}
		isGameOver = true;
		TileGameManager.Instance.gameStateEnum = GameStateEnum.CantMoveTiles;
		int syncWinMove = 0;
		if(_playerLevelData.countType == CountEnum.Moves) {
			syncWinMove = _typeCount - _currentData.moves;
		}
		else if(_playerLevelData.countType == CountEnum.Times) {
			syncWinMove = _typeCount - _currentData.timeRemain;
		}
		if (syncWinMove < 0) {
			syncWinMove = 0;
		}
		bool hasSpecial = TileGameManager.Instance.CheckTileHasSpecial ();
		if (!hasSpecial && syncWinMove == 0) {
			OnWinScoreCheckOver ();
			return;
		}
		TileGameManager.Instance.ToCheckSpecial (syncWinMove, isWin);
	}

	/// <summary>
	/// This is not guarded by isGameOver. The outcome depends only on IsAchieveScore after a final
	/// test against _currentData; ArchieveGoal's isWin does not decide it here.
	/// </summary>
	void OnWinScoreCheckOver() {
		_winData.TestResult (_currentData);
		if (_winData.IsAchieveScore) {
			WinGame ();
		} else {
			LoseGame ();
		}
	}

	/// <summary>
	/// 不等到倒计时结束，直接结束游戏。
	/// </summary>
	public void EndGameDirectly (bool isWin) {
		if (isGameOver || inUsingItem) {
			return;
		}
		isGameOver = true;
		TileGameManager.Instance.gameStateEnum = GameStateEnum.CantMoveTiles;
		if (isWin) {
			WinGame ();
		} else {
			LoseGame();
		}
	}

	void WinGame() {
		// The rate-popup play counter rises only while that popup is unused and the counter is
		// below ConnectionManager's threshold. LoseGame applies the same rule.
		if (ConfigContext.Instance.gameLevelData.ratePopUpUsed == 0) {
			if (ConfigContext.Instance.gameLevelData.gamePlayTimes < ConnectionManager.Instance.ratePopUpIteration) {
				ConfigContext.Instance.gameLevelData.gamePlayTimes ++;
			}
		}
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnGameOver, null);
		ScheduledTaskManager.main.WaitFor(0.2f).Then (
			delegate() {
				// isAward suppresses the win and enemy-loss animations but not WinGameSetting.
				// Here the level type comes from ConditionConfig rather than _playerLevelData.
				if(!isAward) {
					NotifyUtil.SendNotifyToHamster("OnWin", null);
					if(ConditionConfig.Instance.levelType == LevelEnum.Battle) {
						NotifyUtil.SendNotifyToEnemy("Loose", null);
					}
				}
				WinGameSetting(_currentData.scores);
			});
	}

	private void LoseGame() {
		if (ConfigContext.Instance.gameLevelData.ratePopUpUsed == 0) {
			if (ConfigContext.Instance.gameLevelData.gamePlayTimes < ConnectionManager.Instance.ratePopUpIteration) {
				ConfigContext.Instance.gameLevelData.gamePlayTimes ++;
			}
		}
        NotifyUtil.SendNotifyToUI(UIMessageEnum.OnGameOver, null);
		ScheduledTaskManager.main.WaitFor(0.2f).Then (
			delegate() {
				string id = TileGameManager.Instance.currentID;
				WindowInfo wif = new WindowInfo();
				wif.id = id;
				wif.score = _currentData.scores;
				wif.levelInfoData = _playerLevelData;
				wif.winConditionData = _winData;
				PanelController.DisplayPanel(UIPanelEnum.LoseTipsPanel, wif);
				NotifyUtil.SendNotifyToHamster("Loose", null);
				if(ConditionConfig.Instance.levelType == LevelEnum.Battle) {
					NotifyUtil.SendNotifyToEnemy("OnWin", null);
				}
			});
	}

	void WinGameSetting(int score) {
		if (_raiseScore) {
			// Adds 10% rounded, so 1234 becomes 1234 + 123 = 1357. The raised score is also used
			// for stars, high score and reporting.
			score += Mathf.RoundToInt(score * 0.1f);
			ItemUseStatic _ius = new ItemUseStatic();
			_ius.itemType = ItemType.RaiseTenPerDestroyer;
			_ius.addToScore = score;
			NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItem, _ius);
		}
		string id = TileGameManager.Instance.currentID;
		PlayerLevelData playerData = ConfigContext.Instance.GetPlayerInfoByID (id);
		int stars = TileGameManager.Instance.GetStarCount (score, _playerLevelData.starStage);
		bool isNewHighScore = false;
		// Stars are saved only with a strictly higher score, so replaying for more stars at an
		// equal or lower score leaves the stored stars as they were.
		if (playerData.highScore < score) {
			isNewHighScore = true;
			playerData.highScore = score;
			playerData.star = stars;
		}
		playerData.passed = true;
		ConfigContext.Instance.SavePlayerInfo (playerData);
		WindowInfo wif = new WindowInfo ();
		wif.id = id;
		wif.score = score;
		wif.stars = stars;
		wif.isNewHighScore = isNewHighScore;
		PanelController.DisplayPanel (UIPanelEnum.WinTipsPanel, wif);
		GameManager.Instance().EnergySystem.AddEnergy(5);
		string nextID = ConfigContext.Instance.GetNextIDByID (id);
		// IDs are compared numerically with int.Parse, so they must be numeric strings. newID only
		// moves forward. If there is no next level, both newID and oldPassedID become this level.
		if (nextID != string.Empty) {
			if (int.Parse (nextID) > int.Parse (ConfigContext.Instance.gameLevelData.newID)) {
				ConfigContext.Instance.gameLevelData.newID = nextID;
			}
			if (ConfigContext.Instance.GetOpenValueByID (nextID) == 1 ) {
				PlayerLevelData nextData = new PlayerLevelData ();
				nextData = ConfigContext.Instance.GetPlayerInfoByID (nextID);
				nextData.visiable = true;
				nextData.locked = false;
				ConfigContext.Instance.SavePlayerInfo (nextData);
			}
		} else {
			ConfigContext.Instance.gameLevelData.newID = id;
			ConfigContext.Instance.gameLevelData.oldPassedID = id;
		}
		if (int.Parse(id) > 0) {
			Dictionary<string, string> levelInfo = new Dictionary<string, string>();
			levelInfo.Add ("level", id);
			levelInfo.Add ("star", playerData.star.ToString ());
			levelInfo.Add ("score", score.ToString ());
			levelInfo.Add ("score_sum", ConfigContext.Instance.GetScoreSum ().ToString ());
			levelInfo.Add ("tools", ConvertItemToString (TileGameManager.Instance.itemDataList));
			ConnectionManager.Instance.SentLevelInfoRequest (levelInfo);
        }
		Dictionary<string, string> _tools = new Dictionary<string, string> ();
		_tools.Add ("tools", EasySaveManager.LoadString (ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Item"));
		ConnectionManager.Instance.SentToolsRequest (_tools);
		// Reset runs on the win path only. LoseGame does not call it here.
		Reset ();
	}

	/// <summary>
	/// Joins items as "id_count" separated by commas, with the trailing comma removed, so IDs 3 and
	/// 7 with counts 2 and 1 give "3_2,7_1". A null or empty list gives an empty string.
	/// </summary>
	string ConvertItemToString (List<ItemData> _itemDataList) {
		string resultString = string.Empty;
		if (_itemDataList == null || _itemDataList.Count <= 0) {
			return resultString;
		}
		foreach (ItemData _id in _itemDataList) {
			resultString += _id.itemID + "_";
			resultString += _id.itemCount + ",";
		}
		if (resultString.Length > 0) {
			resultString = resultString.Substring (0, resultString.Length - 1);
		}
		return resultString;
	}

	/// <summary>
	/// Clears the per-level counters, flags and condition data. isGameOver and isAward are left for
	/// the next initialisation to clear.
	/// </summary>
	public void Reset() {
		TileGameManager.Instance.canCountingDown = false;
		_winConditions.Clear ();
		_winData.ResetMe ();
		_currentData.ResetMe ();
		inUsingItem = false;
		_defaultTypeCount = 0;
		_typeCount = 0;
		_raiseScore = false;
	}

	void OnDisable() {
		// Removing a newly constructed delegate works because delegates compare equal by target
		// and method.
		Loader.OnLevelLoadingCompleteEvent -= new Loader.sceneLoadingHandler(OnLevelLoadingComplete);
		TileGameManager.Instance.OnConditionAfterMoveChangeEvent -= new TileGameManager.ConditionAfterMoveChangeHandler(OnConditionChanged);
		TileGameManager.Instance.OnCollectionChangeEvent -= new TileGameManager.CollectionChangeHandler(OnCollectionChanged);
		TileGameManager.Instance.OnIceChangeEvent -= new TileGameManager.IceChangeHandler(OnIceChanged);
		TileGameManager.Instance.OnStoneChangeEvent -= new TileGameManager.StoneChangeHandler(OnStoneChanged);
		TileGameManager.Instance.OnTimeChangedEvent -= new TileGameManager.TimeChangedHandler(OnTimeChanged);
		TileGameManager.Instance.OnWinScoreCheckOverEvent -= new TileGameManager.WinScoreCheckOverHandler(OnWinScoreCheckOver);
	}


	/// <summary>
	/// Set by ArchieveGoal and EndGameDirectly. Once set, it blocks all further judging and end
	/// paths.
	/// </summary>
	public bool isGameOver;
	public bool isAward;
	/// <summary>
	/// Set when a continue-item panel opens and cleared only by Reset. While set, every handler,
	/// judge and end path returns early.
	/// </summary>
	public bool inUsingItem;
	/// <summary>
	/// The latest progress reported by TileGameManager: moves and score from OnConditionChanged and
	/// time from OnTimeChanged.
	/// </summary>
	WinConditionData _currentData = new WinConditionData();
	/// <summary>
	/// The level's targets, rebuilt by SetWinData and raised by the purchase methods. Its Test
	/// methods record what has been achieved.
	/// </summary>
	WinConditionData _winData = new WinConditionData ();
	LevelInfoData _playerLevelData = new LevelInfoData ();
	List<WinConditionData> _winConditions = new List<WinConditionData> ();
	/// <summary>
	/// The starting move count, set only for Moves conditions and used as the refill size when a
	/// resurrection caps the hamster's blood.
	/// </summary>
	int _defaultTypeCount;
	/// <summary>
	/// The total moves or time allowed so far: the starting value plus every purchased extension.
	/// ArchieveGoal and AddBloodInCondition subtract _currentData from it.
	/// </summary>
	int _typeCount;
	bool _raiseScore;
	private static ConditionManager _instance;
}
