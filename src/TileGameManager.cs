/*
 * A persistent MonoBehaviour singleton that holds the state of one match-tile level: move, score,
 * time and combo counters, the lists of tiles, blockers and grid containers, and the events the UI
 * and battle characters listen to. When a level loads, it resets the counters, caches the tiles
 * and blockers, and fills a container array by raycasting every grid cell. From that array it
 * builds the row and ground lists. It then restarts the hint coroutine and schedules a delayed
 * fill of empty containers. After a player move, MergePostCheck waits for the board to settle,
 * scans still rows in windows of four for matches and hands each match to TileMerge until every
 * row is checked; ReleaseMoveLock then raises OnMoveFinishedEvent, which drives quicksand spread,
 * the battle counterattack and the no-move check. Many coroutines poll shared flags such as
 * destroying, isSliding and isDroping, which Update derives every frame from counters that other
 * classes raise and lower.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// DontDestroyOnLoad keeps this object across scenes, so its lists and counters outlive a level;
/// they are cleared by ResetMe and InitGameManager on each load, not by scene unloading.
/// </summary>
public class TileGameManager : MonoBehaviour {

	//Singleton
	static TileGameManager _instance;
	/// <summary>
	/// Gets the instance of TileGameManager.
	/// </summary>
	/// <value>The instance.</value>
	internal static TileGameManager Instance{
		// _instance is assigned in Awake, so this returns null before any Awake has run and the
		// most recently awakened manager after that.
		get{
			return TileGameManager._instance;	
		}
	}

	public static int tasksCount = 0;

	//Basic Settings
	private int _combo;
	/// <summary>
	/// Raised by IncreaseMoveCount and lowered by DecreaseMoveCount, copied into _con for the
	/// condition events and passed to OnMoveFinishedEvent; ResetMe sets it back to 0.
	/// </summary>
	private int _move;
	/// <summary>
	/// Whole seconds counted on Times levels, derived in Update by truncating deltaTime; for
	/// example, an accumulated 3.7 seconds gives 3.
	/// </summary>
	private int _time;
	private int _score;
	/// <summary>
	/// _ice and _stone are running totals; their events receive the new total, not the amount just
	/// added.
	/// </summary>
	private int _ice;
	private int _stone;
	/// <summary>
	/// Increased once per cascade match in MergePostCheckRoutine while canCombo is true, and zeroed
	/// by ReleaseMoveLock after it has picked the praise sound.
	/// </summary>
	public int combo {
		get{
			return this._combo;
		}
	}

	//Testing
	private Task _quickSandInspectorRoutine; 
	
	// Testing for change value
	private int _oldCount;

	/// <summary>
	/// Rewritten every frame in Update from _tileDroppedCount, so a value assigned from outside
	/// lasts at most until the next Update.
	/// </summary>
	public bool isDroping = false;
	public bool isSliding = false;
	public bool overallSliding = false;
	public bool stillTiles = false;
	
	private bool overallChecked = false;

	public bool isDoubleSpecial = false;
	
	public bool quickSandInfecting = false;
	private bool _hasQuickSand = false;
	private Task mergePostCheckRoutine;
	private bool printAble = false;
	/// <summary>
	/// Set to true while MergePostCheckRoutine and SpecialCheckRoutine run; ReleaseMoveLock,
	/// FinalyLeftOverCheckRoutine and ResetMe set it back to false.
	/// </summary>
	public bool _moveLock = false;
	public bool moveLock {
		get{
			return this._moveLock;
		}
		set{
			this._moveLock = value;
		}
	}
	/// <summary>
	/// The setter acts only on a real change. Turning it on subscribes OnMoveCompleteQuickSand to
	/// OnMoveFinishedEvent, and turning it off unsubscribes it. The registration check means the
	/// handler is never added twice.
	/// </summary>
	public bool hasQuickSand {
		get {
			return this._hasQuickSand;
		}
		set {
			if (this._hasQuickSand != value) {
				this._hasQuickSand = value;

				if (this._hasQuickSand) {
					if (!IsOnMoveCompletedEventRegistered (OnMoveCompleteQuickSand)) {
						OnMoveFinishedEvent += OnMoveCompleteQuickSand;
					}
				} else {
					if (IsOnMoveCompletedEventRegistered (OnMoveCompleteQuickSand)) {
						OnMoveFinishedEvent -= OnMoveCompleteQuickSand;
					}
				}
			}
		}
	}
	
	public bool showDeviceDebug;
	private bool showGuiInfo;

	//Property
	public bool inMoveState = false;
	public bool isTileMoveing = false;
	
	//Quick find important game components
	private Transform _tileGameRoot;
	/// <summary>
	/// These four group transforms are looked up in InitGameManager and set to null by Clear, so
	/// they are null before the first level init and after Clear.
	/// </summary>
	public Transform tileGameRoot {
		get{ return _tileGameRoot; }
	}
	private Transform _tileGroupTransform;
	public Transform tileGroupTransform {
		get{ return _tileGroupTransform;}
	}
	private Transform _blockerGroupTransform;
	public Transform blockerGroupTransform {
		get{ return _blockerGroupTransform;}
	}
	private Transform _containerGroupTransform;
	public Transform containerGroupTransform {
		get{ return _containerGroupTransform;}
	}


	//Config Data
	private TileConfigData _configData;
	/// <summary>
	/// Taken from a TileConfigData on the same GameObject in Awake; the hint countdown reads
	/// hintTime from it.
	/// </summary>
	public TileConfigData configData {
		get{ return _configData; }
		set{_configData = value;}
	}
	
	/// <summary>
	/// When true at the end of a move, OnMoveCompleteQuickSand skips spreading for that move and
	/// sets it back to false.
	/// </summary>
	public bool sandDestroied;
	public bool isNewStart;
	public bool _openAllLevels;
	public int levelCount;
	public bool isDeleteDefaultFolder;
	public bool loadFromConfig;
	public bool isConnectServer;
	
	//Tiles
	public TileMatch tileMatch;
	public TileMerge tileMerge;
	/// <summary>
	/// Rebuilt by CacheCurrentTiles from the TileGroup children, leaving out Spawner tiles; the
	/// stillness, special, hint and count scans all walk this list.
	/// </summary>
	private List<Tile> _activeTiles;
	private List<Blocker> _activeBlockers;
	/// <summary>
	/// Filled only through AddQuickSand, which never adds a tile twice, and emptied through
	/// RemoveQuickSand, Clear and InitGameManager.
	/// </summary>
	private List<Tile> _quickSandTiles;
	public List<Tile> activeTiles{
		get{ return _activeTiles; }
		set{ _activeTiles = value;}
	}
	public List<Blocker> activeBlockers{
		get{ return _activeBlockers; }
		set{ _activeBlockers = value;}
	}
	public List<Tile> quickSandTiles{
		get{ return this._quickSandTiles; }
	}
	private List<TileContainerBase> _obstacleContainers;
	public List<TileContainerBase> obstacleContainers{
		get{ return _obstacleContainers; }
		set{ _obstacleContainers = value;}
	}
	/// <summary>
	/// Containers whose type is Ground, collected from the whole container array; they feed
	/// tileMerge.UpdateColumnList and are polled by WaitToCheck.
	/// </summary>
	private List<TileContainerBase> _groundContainers;
	public List<TileContainerBase> groundContainers{
		get{ return _groundContainers; }
		set{ _groundContainers = value;}
	}
	/// <summary>
	/// Containers of the row list in the same order, row by row and left to right within a row, as
	/// built by CacheCurrentContainers.
	/// </summary>
	private List<TileContainerBase> _currentContainers;
	public List<TileContainerBase> currentContainers{
		get{ return _currentContainers; }
		set{ _currentContainers = value;}
	}
	
	//UnSettle Related
	private List<Tile> _tileDropList;
	public List<Tile> tileDropList{
		get{return _tileDropList;}
		set{_tileDropList = value;}
	}
	private List<Tile> _tileBlockers;
	public List<Tile> tileBlockers {
		get{return _tileBlockers;}
		set{_tileBlockers = value;}
	}

	/// <summary>
	/// Raised and lowered by other classes through IncreaseSlideCount and DecreaseSlideCount; a
	/// decrement below zero is clamped to 0 and logged.
	/// </summary>
	private int _slideCount;
	public int slideCount {
		get{return _slideCount;}
	}
	/// <summary>
	/// Counts tiles currently dropping; Update turns any positive value into isDroping = true.
	/// </summary>
	private int _tileDroppedCount;
	/// <summary>
	/// Static, so the count is shared by every manager instance; ResetMe and
	/// ResetTotalTileDestroyCount set it to 0.
	/// </summary>
	private static int _totalTileDestroyCount;
	public static int totalTileDestroyCount {
		get{return _totalTileDestroyCount;}
		set{_totalTileDestroyCount = value;}
	}
	
	/// <summary>
	/// Indexed [column, row], with one more row than gridCoordinate.y; that extra last row reaches
	/// only the ground-container scan, not the row list.
	/// </summary>
	private TileContainerBase[,] _containerArray; 
	/// <summary>
	/// The container group based on row order, the biggest index wins the higher row number
	/// </summary>
	private List<ContainerRow> _containerRowList;
	/// <summary>
	/// Built by CacheCurrentContainers; MergePostCheckRoutine walks it in list order for stillness
	/// and matches, and its isChecked flags decide when the post check ends.
	/// </summary>
	public List<ContainerRow> containerRowList {
		get{
			return this._containerRowList;
		}
	}
	
	//Layout Info 
	private TileGameLayout _layOut;			
	private GFRectGrid _grid;
	/// <summary>
	/// Layer mask for TileContainer colliders, used by InitContainerArray so each cell ray only
	/// hits containers.
	/// </summary>
	private int _cLayerMask;				
	private Vector2 _gridCoordinate;	
	private Vector2 _configedCoordinate;
	private RayCaster _rayCaster; 		
	public Vector2 gridCoordinate {
		get{ return _gridCoordinate;}
	}
	
	//Drop Item Recorder
	private List<ItemCollectModel> itemList = new List<ItemCollectModel>();
	/// <summary>
	/// SwitchAllTilesMatched declares a local variable with this same name, so that method never
	/// writes to this field.
	/// </summary>
	public bool hasPotentialMatch = true;
	private bool _dropEventTriggered = true;
	public bool gameJustStarted = true;
	/// <summary>
	/// Passed to SetGameBackGround as the level number text that selects the background texture.
	/// </summary>
	public string currentID = string.Empty;
	public List<ItemData> itemDataList = new List<ItemData>();
	
	public event TileDropHandler OnTileDropCompleteEvent;
	public event ConditionChangeHandler OnConditionChangeEvent;
	public event ConditionAfterMoveChangeHandler OnConditionAfterMoveChangeEvent;
	public event CollectionChangeHandler OnCollectionChangeEvent;
	public event IceChangeHandler OnIceChangeEvent;
	public event StoneChangeHandler OnStoneChangeEvent;
	public event TimeChangedHandler OnTimeChangedEvent;
	public event WinScoreCheckOverHandler OnWinScoreCheckOverEvent;
	public event OnDropCheckHandler OnDropCheckEvent;
	public event OnGameInitFinished OnGameInitFinishedEvent;
	public event ShowNoMatchedHandler OnShowNoMatchedEvent;
	public event ShowAwardTimeHandler OnShowAwardTimeEvent;
	/// <summary>
	/// Awake subscribes OnMoveFinished to this event, and hasQuickSand adds the quicksand handler
	/// to it; ReleaseMoveLock raises it with the current _move unless gameJustStarted is true.
	/// </summary>
	public event MoveFinishedHandler OnMoveFinishedEvent;
	public event LeftCountHardler OnLeftCountEvent;
	public event CheckComboHandler OnCheckComboEvent;
	
	public delegate void TileDropHandler();
	public delegate void ConditionChangeHandler(WinConditionData condition);
	public delegate void ConditionAfterMoveChangeHandler(WinConditionData condition);
	public delegate void CollectionChangeHandler(List<ItemCollectModel> collectList);
	public delegate void IceChangeHandler(int count);
	public delegate void StoneChangeHandler(int count);
	public delegate void TimeChangedHandler(int time);
	public delegate void WinScoreCheckOverHandler();
	public delegate void OnDropCheckHandler();
	public delegate void OnGameInitFinished();
	public delegate void ShowNoMatchedHandler();
	public delegate void ShowAwardTimeHandler();
	public delegate void MoveFinishedHandler(int move);
	public delegate void LeftCountHardler(int count);
	public delegate void CheckComboHandler(int combo);
	public delegate void LateUpdateDelegate();
	public event LateUpdateDelegate lateUpdateEvent;
	
	
	/// <summary>
	/// Reload value for the dropAfterMoves countdown in AfterMoveJudge; with 3, the third counted
	/// move while readyToDropItem is true sets canDropItem.
	/// </summary>
	public int itemDropAfterMoves = 3;
	/// <summary>
	/// Upper limit that GetCurrentAttackRound places on any round value taken from the attack list.
	/// </summary>
	private int _roundMax = 4;
	private int dropAfterMoves;
	
	//Flags
	private int _destroyingCount = 0;
	/// <summary>
	/// Update turns any positive value into destroying = true, which many wait loops poll.
	/// </summary>
	public int destroyingCount{
		get{return _destroyingCount;}
		set{_destroyingCount = value;}
	}
	public bool destroying = false;
	
	public bool readyToDropItem = false;
	public bool canDropItem = false;
	/// <summary>
	/// Compared with ConditionConfig.itemCountMax in IncreaseMoveCount to decide whether stepsCount
	/// advances.
	/// </summary>
	public int currentItemInScreen = 0;
	public int stepsCount = 0;
	
	public LevelInfoData levelInfoData = new LevelInfoData();
	
	//~~~~get cuttent evilness attack round~~~~
	private int _currentAttackIndex = 0;
	/// <summary>
	/// Number of counted moves between enemy attacks, recomputed from evilnessAttackList on every
	/// Counter call. Counter uses it as a modulo divisor, so the list values and _defaultAttack
	/// must be non-zero.
	/// </summary>
	private int _currentAttackRound = 0;
	public bool enemyWillDie = false;
	public bool enemyDying = false;
	public bool hamsterDying = false;
	public int RoundMax{
		get{
			return this._roundMax;
		}
	}
	public int CurrentAttackIndex{
		get{
			return this._currentAttackIndex;	
		}
	}
	//~~~~end get cuttent evilness attack round~~~~
	
	public float enemyBlood = 0;
	/// <summary>
	/// Copied from levelInfoData after a level loads; Counter compares it with the default attack
	/// value to set hamsterDying, but never subtracts from it.
	/// </summary>
	public float hamsterBlood = 0;
	
	/// <summary>
	/// Container passed as coordinate ( signs!
	/// not the row index
	/// 
	///  1, 1
	/// -1,-1
	/// </summary>
	private List<ContainerRow> rowsToBeTested = new List<ContainerRow>();
	/// <summary>
	/// True from the start of MergePostCheckRoutine until ReleaseMoveLock; the hint, special and
	/// leftover routines wait while it is set.
	/// </summary>
	public bool isInMergePostCheckRoutine = false;
	
	// Left over
	private int leftTypeCount = 0;
	private int leftType = 0;
	private List<TileContainerBase> leftMovesContainer = new List<TileContainerBase>();
	/// <summary>
	/// HintRoutine pauses its countdown while this is true and will not start the hint animation.
	/// </summary>
	public bool leftOverMerging;
	
	//~~~~ for battle use ~~~~
	private bool attackTimeControl = false;
	/// <summary>
	/// Starts at 1 and is reset to 1 by ResetMe; Counter increments it once per counted move and
	/// sets it to 0 when an attack fires.
	/// </summary>
	private int attackTimeCount = 1;
	//~~~~ end for battle use ~~~~
	
	public bool isInTriggerSpecialCheckRoutine = false;
	
	//All the state of game
	public GameStateEnum gameStateEnum = GameStateEnum.CanMoveTiles;

	/// <summary>
	/// Cleared by ToCheckSpecial, so end-of-level cascades neither raise the combo nor run the
	/// no-move check and the battle counter in OnMoveFinished. ResetMe and the start routine set it
	/// back to true.
	/// </summary>
	private bool canCombo = true;
	/// <summary>
	/// Last move value seen by OnMoveFinished; the same value arriving again makes it return before
	/// Counter, so one move value is counted once.
	/// </summary>
	int moveControl = 0;//Control combo in onMoveFinish method
	/// <summary>
	/// One shared WinConditionData that is reused for every condition event, so handlers receive
	/// the same object each time with its fields overwritten.
	/// </summary>
	WinConditionData _con = new WinConditionData();

	/// <summary>
	/// Time limit in seconds on Times levels: Update stops counting when _time reaches it, and
	/// IncreaseCountTime raises it.
	/// </summary>
	private int targetTime = 0;
	private float deltaTime = 0f;
	/// <summary>
	/// Switched on by StartUseItem and IncreaseMoveCount on Times levels, and switched off when the
	/// limit is reached or by ResetMe.
	/// </summary>
	public bool canCountingDown = false;
	public bool gettedDailyGift = false;
	
	public bool openedDailyPanel = false;
	
	public bool hasDailyGift = false;
	public bool hasGettedGift = false;
	
	
	// This is the valitiant of quick checking feature
	public List<TileContainerBase> twoSwappingContainers = new List<TileContainerBase>();
	
	// to handle the multiple swithing
	private List<Tile> hintTiles = new List<Tile>();
	/// <summary>
	/// Seconds left before the hint animation starts; it is reloaded from configData.hintTime by
	/// HintRoutine and ResetHintCountDownTime.
	/// </summary>
	private float _hitTimeCountDown = 100f;
	public bool hasClickedButton = false;
	public bool fixTest = false;
	private bool _startUseItem = false;
	/// <summary>
	/// Setting it to true ends the gameJustStarted phase and, on Times levels, starts the clock.
	/// Setting it to false only stores the value.
	/// </summary>
	public bool StartUseItem
	{
		set{ 
			_startUseItem = value;
			if(!_startUseItem)
			{
				return;
			}
			if (gameJustStarted)
				gameJustStarted = false;
			if (levelInfoData.countType == CountEnum.Times && !canCountingDown)
			{
				canCountingDown = true;
			}
		}
		get{
			return _startUseItem;
		}
	}
	public int goToMapTimes = 0;
	
	/// <summary>
	/// Last move value handled by OnMoveCompleteQuickSand, so quicksand spreads at most once per
	/// distinct move value.
	/// </summary>
	private int _lastMoveCount = 0;
	/// <summary>
	/// Sets up the singleton, the persistent event handlers and the empty lists, so Clear and the
	/// cache methods never see null lists. The layer mask and raycaster must be ready before
	/// InitContainerArray casts its rays.
	/// </summary>
	private void Awake()
	{
		_instance = this;		
		DontDestroyOnLoad (this.gameObject);

		// Level loads after this point reach the manager through OnLevelLoadingComplete; OnDisable
		// removes this subscription and the OnMoveFinished one.
		Loader.OnLevelLoadingCompleteEvent += OnLevelLoadingComplete;	

		OnMoveFinishedEvent += OnMoveFinished;	
		
		// UnfilledContainerCheckRoutine waits on this predicate until the game state allows tiles
		// to move.
		this._canTileMoveDele = CanTileMove;									//Get a delegate to the method to check if tile can move
		
		goToMapTimes = 0;
		ConfigContext.GetInstance();
		
		tileMatch = new TileMatch();
		tileMerge = new TileMerge();
		
		this._activeTiles = new List<Tile>();				//Get a blank list of active tiles 			
		this._activeBlockers = new List<Blocker>();			//Get a blank list of active blockers
		
		this._currentContainers = new List<TileContainerBase>();											//Grab a new list of current containers
		this._containerRowList = new List<ContainerRow>();	//Initialized the row based list that corresponds to the _currentConttainers
		this._obstacleContainers = new List<TileContainerBase>();			//Initialize the obstacle container list

		this._groundContainers = new List<TileContainerBase>();
		this._tileDropList = new List<Tile>();											//Updated version of the _tileDropList
		this._tileBlockers = new List<Tile>(); 											//Get a list for spawned tiles
		this._quickSandTiles = new List<Tile>();
		
		twoSwappingContainers = new List<TileContainerBase> ();

		this._configData = this.GetComponent<TileConfigData>();								//Get a reference to the configData
		
		this._rayCaster = this.GetComponentInChildren<RayCaster>();							//Get a reference to the rayCaster
		this._cLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.TileContainer);		//Get a layerMask to know that both input and output are "TileContainer"
		
		dropAfterMoves = itemDropAfterMoves;
	}

	// Use this for initialization
	void Start () 
	{
		Application.targetFrameRate=60;
		// This start path acts only on desktop editor or player builds, and only when the scene
		// name contains "Lv".
		ReinitLevelByStartRoutine();
	}

	
	/// <summary>
	/// Empties every list and drops the scene references but leaves the counters as they are. The
	/// lists stay allocated, so the cache methods can refill them later.
	/// </summary>
	public void Clear ()
	{
		Debug.Log("################### ###TileGameManager CLear ######################");
		if (this.activeTiles != null)
		{
			this.activeTiles.Clear();
		}

		if (this._activeBlockers != null)
		{
			this._activeBlockers.Clear();
		}

		if (this._currentContainers != null) 
		{
			this._currentContainers.Clear();
		}		

		if (this._containerRowList != null)
		{
			this._containerRowList.Clear();
		}

		if (this._obstacleContainers != null)
		{
			this._obstacleContainers.Clear();
		}

		if (this._groundContainers != null)
		{
			this._groundContainers.Clear();
		}

		if (this._tileDropList != null)
		{
			this._tileDropList.Clear();
		}

		if (this._tileBlockers != null)
		{
			this._tileBlockers.Clear();
		}
		
		if (this._quickSandTiles != null)
		{
			this._quickSandTiles.Clear ();
		}
		
		if (this.leftMovesContainer != null)
		{
			this.leftMovesContainer.Clear();
		}
		
		if (twoSwappingContainers != null) {
			twoSwappingContainers.Clear();
		}
		
		if (hintTiles != null)
		{
			hintTiles.Clear();
		}
		
		if (rowsToBeTested != null)
		{
			rowsToBeTested.Clear();
		}

		if (itemList != null) {
			itemList.Clear ();
		}
		this._tileGameRoot = null;
		this._tileGroupTransform = null;
		this._blockerGroupTransform = null;
		this._containerGroupTransform = null;
		
		this._layOut = null;
		this._grid = null;
	}
	
	/// <summary>
	/// Adds the tile if it is not already listed, then recomputes hasQuickSand; the first sand tile
	/// subscribes the spread handler.
	/// </summary>
	public void AddQuickSand (Tile quickSandTile)
	{
		if (!this._quickSandTiles.Contains (quickSandTile))
		{
			this._quickSandTiles.Add (quickSandTile);
		}
		
		if (this._quickSandTiles != null && this._quickSandTiles.Count > 0)
		{
			hasQuickSand = true;
		}
		else
		{
			hasQuickSand = false;
		}
	}
	
	/// <summary>
	/// Removing the last sand tile sets hasQuickSand to false, which unsubscribes the spread
	/// handler.
	/// </summary>
	public void RemoveQuickSand (Tile quickSandTile)
	{
		if (this._quickSandTiles.Contains (quickSandTile))
		{
			this._quickSandTiles.Remove (quickSandTile);
		}
		
		if (this._quickSandTiles != null && this._quickSandTiles.Count > 0)
		{
			hasQuickSand = true;
		}
		else
		{
			hasQuickSand = false;
		}
	}
	
	/// <summary>
	/// Visits the sand tiles in random order and returns as soon as one of them infects a
	/// neighbour, so at most one spread happens per move. If sandDestroied is set, nothing spreads
	/// and the flag is cleared.
	/// </summary>
	private void OnMoveCompleteQuickSand (int moveCount)
	{
		// For example, if OnMoveFinishedEvent fires twice with move 5, the second call returns
		// here and nothing spreads again.
		if (_lastMoveCount == moveCount)
		{
			return;
		}
		
		_lastMoveCount = moveCount;
		
		if (!sandDestroied)
		{
			List<Tile> randomizedTiles = RandomizeListTool.RandomizeTileList (this._quickSandTiles);
			foreach (Tile quickSand in randomizedTiles)
			{
				bool infected = quickSand.InfectNeighboursToQuickSand ();
				if (infected)
				{
					return;
				}
			}
		}
		
		sandDestroied = false;
	}
	
	/// <summary>
	/// Reports elapsed seconds only while the game is not over, the clock is running and _time has
	/// not passed targetTime.
	/// </summary>
	private void TimeCountUp ()
	{
		if (!ConditionManager.Instance.isGameOver && canCountingDown && _time <= targetTime && OnTimeChangedEvent != null)
		{
			OnTimeChangedEvent (this._time);
		}
	}
	
	/// <summary>
	/// Each frame it advances the Times-level clock, turns the drop and destroy counters into
	/// flags, and dumps debug state to the console when key 1 is released.
	/// </summary>
	void Update ()
	{
		if (levelInfoData.countType == CountEnum.Times && !ConditionManager.Instance.isGameOver && canCountingDown)
		{
			deltaTime += Time.deltaTime;
			// Truncation makes _time change once per whole second; for example, deltaTime 2.99
			// gives 2 and 3.01 gives 3, and only that step raises the time event.
			int seconds = (int)System.Math.Truncate (deltaTime);
			if (_time != seconds)
			{
				_time = seconds;
				TimeCountUp ();
				// Counting stops exactly when the elapsed seconds equal the limit;
				// IncreaseCountTime or StartUseItem can start it again.
				if (_time == targetTime)
				{
					canCountingDown = false;
				}
			}
		}
		
		if (_oldCount != _totalTileDestroyCount)
		{
			_oldCount = _totalTileDestroyCount;
		}
		
		if (_tileDroppedCount > 0)
		{
			isDroping = true;
		}
		else
		{
			isDroping = false;
		}
		
		if (destroyingCount > 0)
		{
			destroying = true;
		}
		else
		{
			destroying = false;
		}
		
		// The quicksand log below reads the first blocker of each sand tile's container, so every
		// such container is expected to hold at least one blocker.
		if (Input.GetKeyUp (KeyCode.Alpha1))
		{
			foreach (Tile tile in this._activeTiles)
			{
				if (tile.currentTile.TestDestroyState ())
				{
					Debug.Log (tile.name + " is in destroy state!");
				}
			}
			
			Debug.Log ("tile merge: to be processed container count: " + tileMerge.containersToBeProcessed.Count);
			foreach (TileContainerBase tileContainer in tileMerge.containersToBeProcessed)
			{
				Debug.Log (tileContainer.name);
			}
			
			Debug.Log ("layer one count: " + _layerOne);
			Debug.Log ("layer two count: " + _layerTwo);
			Debug.Log ("layer three count: " + _layerThree);
			Debug.Log ("layer four count: " + _layerFour);
			Debug.Log ("is check state: " + isInMergePostCheckRoutine.ToString ());
			Debug.Log ("all tile still?: " + CheckIfTilesStill ());
			Debug.Log ("all tile slide?: " + CheckTilesSliding ());
			Debug.Log ("all tile drop?: " + CheckTilsDropping ());
			
			foreach (TileContainerBase tileContainer in tileMerge.containersToBeProcessed)
			{
				Debug.Log ("remained tile: " + tileContainer.name);
			}
			
			foreach (Tile quickSand in quickSandTiles)
			{
				Debug.Log ("quick sand: " + quickSand.name + "  " 
				           + quickSand.GetCurrentContainer ().GetCurrentBlockers ()[0].name 
				           + " dur: " + quickSand.GetCurrentContainer ().GetCurrentBlockers ()[0]._currentBlocker.durability);
			}
		}
	}
	
	/// <summary>
	/// When showDeviceDebug is on, a button toggles an overlay of the post-check loop counters and
	/// board state. The labels stack upward from the bottom of the screen, 20 pixels apart.
	/// </summary>
	void OnGUI ()
	{
		if (showDeviceDebug)
		{
			GUI.contentColor = Color.red;
			if ( GUI.Button(new Rect(Screen.width * 0.5f, 10, 50, 50), "Debug!"))
				showGuiInfo = !showGuiInfo;
			
			if (showGuiInfo)
			{
				string content = "layer one count: " + _layerOne;
				GUI.Label(new Rect(0, Screen.height - 20, 1000, 20), content);
				content = "layer two count: " + _layerTwo;
				GUI.Label(new Rect(0, Screen.height - 40, 1000, 20), content);
				content = "layer three count: " + _layerThree;
				GUI.Label(new Rect(0, Screen.height - 60, 1000, 20), content);
				content = "layer four count: " + _layerFour;
				GUI.Label(new Rect(0, Screen.height - 80, 1000, 20), content);
				content = "is check state: " + isInMergePostCheckRoutine.ToString();
				GUI.Label(new Rect(0, Screen.height - 100, 1000, 20), content);
				content = "all tile still?: " + CheckIfTilesStill();
				GUI.Label(new Rect(0, Screen.height - 120, 1000, 20), content);
				content = "all tile slide?: " + CheckTilesSliding();
				GUI.Label(new Rect(0, Screen.height - 140, 1000, 20), content);
				content = "all tile drop?: " + CheckTilsDropping();
				GUI.Label(new Rect(0, Screen.height - 160, 1000, 20), content);
				
				content = "destroying?: " + destroying.ToString ();
				GUI.Label(new Rect(0, Screen.height - 180, 1000, 20), content);
				
				string rowContent = "remained tile in tile merge: ";
				foreach (TileContainerBase tileContainer in tileMerge.containersToBeProcessed)
				{
					rowContent += tileContainer.name + ", ";
				}
				GUI.Label(new Rect(0, Screen.height - 200, 1000, 20), rowContent);
				
				string rowsNotStill = "rows not still: ";
				foreach (ContainerRow row in this.containerRowList)
				{
					if (!row.isRowStill)
					{
						rowsNotStill += row.rowId + ", ";
					}
				}
				GUI.Label(new Rect(0, Screen.height - 220, 1000, 20), rowsNotStill);
			}
		}
	}
	
	/// <summary>
	/// Runs after every Update: first the lateUpdateEvent subscribers, then tileMerge.OnLateUpdate.
	/// </summary>
	void LateUpdate ()
	{
		if(lateUpdateEvent != null)
		{
			lateUpdateEvent ();
		}
		
		if (tileMerge != null)
		{
			tileMerge.OnLateUpdate ();
		}
	}

	//~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~基本清除数据，重置游戏管理器-------------------------------

	
	private void ReinitLevelByStartRoutine(){
		// Loads or creates the player info for the device account, loads energy and backpack,
		// initialises the board, and one frame later applies the level data, background,
		// characters and optional tile refresh.
		if(Application.platform == RuntimePlatform.WindowsEditor || 
			Application.platform== RuntimePlatform.OSXEditor ||
			Application.platform== RuntimePlatform.WindowsPlayer ||
			Application.platform== RuntimePlatform.OSXPlayer){
			if( Application.loadedLevelName.Contains("Lv"))
			{
				ConnectionManager.Instance.Account = ConnectionManager.Instance.Uuid;
				
				if(Instance.isDeleteDefaultFolder)
				{
					ConnectionManager.Instance.InitPlayerInfo();
				}
				// A saved CurPlayID entry for the account means the stored player info is loaded;
				// without it, a new one is created.
				if (EasySaveManager.IsInfoExist (
					ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "CurPlayID"))
				{
					ConfigContext.Instance.SetPlayerInfo (
						ConnectionManager.Instance.Account);
				}
				else
				{
					ConfigContext.Instance.CreateNewPlayerInfo (ConnectionManager.Instance.Account);
				}
				
				GameManager.Instance().EnergySystem.DeserializeEnergy();
				GameManager.Instance().EnergySystem.InitNewEnergy();
				GameManager.Instance().ItemSystem.DeserializeBackpack ();
				
				canCombo = true;
				
				InitGameManager();
				
				if (ConditionConfig.Instance.initTileNoMatch)
				{
					// The reshuffle that removes ready-made matches is deferred by one frame, like
					// the setup task scheduled below.
					ScheduledTaskManager.main.WaitForFrame(1).Then(()=>{
						
						ReinitTileRoutine();
					});
				}
				
				ScheduledTaskManager.main.WaitForFrame(1).Then(()=>{
					enemyBlood = levelInfoData.enemyBlood;
					hamsterBlood = levelInfoData.hamsterBlood;
					
					// Takes the round length at the current attack index, which ResetMe sets to 0
					// on later loads.
					_currentAttackRound = GetCurrentAttackRound (levelInfoData.evilnessAttackList);
					
					if (levelInfoData.countType == CountEnum.Times)
					{
						targetTime = levelInfoData.GetValueByConditionEnum (ConditionEnum.Timed);
					}
					
					string id = currentID; 

					SetGameBackGround (id);
					
					SetTheRoleByLevelType(levelInfoData);
					
					if (ConditionConfig.Instance.refreshTiles)
					{
						RefreshTileRoutine();
					}
				});
			}
		}
	}
	/// <summary>
	/// 场景加载完像后调用该方法
	/// </summary>
	private void OnLevelLoadingComplete()
	{
		ReinitLevelRoutine();
	}
	
	/// <summary>
	/// Reinits the level routine.
	/// </summary>

	private void ReinitLevelRoutine()
	{
		// Runs on every level load. It rebinds the first EasyTouch camera to the new main camera
		// and resets the counters before anything else reads them. Non-Lv scenes only discard
		// pending items; Lv scenes rebuild the board and, after 0.2 seconds, apply the level data.
		EasyTouch.instance.touchCameras[0].camera = Camera.main;
		
		ResetMe();
		
		if (!Application.loadedLevelName.Contains("Lv"))
		{
			itemDataList.Clear();
		}
		else
		{
			InitGameManager();
			
			ScheduledTaskManager.main.WaitFor(0.2f).Then(()=>{
				
				enemyBlood = levelInfoData.enemyBlood;
				hamsterBlood = levelInfoData.hamsterBlood;
				
				_currentAttackRound = GetCurrentAttackRound (levelInfoData.evilnessAttackList);
				
				if (levelInfoData.countType == CountEnum.Times)
				{
					targetTime = levelInfoData.GetValueByConditionEnum (ConditionEnum.Timed);
				}
				
				SetGameBackGround (currentID);

				SetTheRoleByLevelType(levelInfoData);
			
				if (ConditionConfig.Instance.refreshTiles)
				{
					// A full refresh takes precedence; the no-ready-match reshuffle runs only when
					// refresh is off.
					RefreshAllTiles();
				}
				else if (ConditionConfig.Instance.initTileNoMatch){
					InitTileNotSelfMatched();
					bool test = CheckAllTileHasMatched();
					if (!test)
					{
						SwitchAllTilesMatched();
					}
				}
				if (this.itemDataList != null || this.itemDataList.Count > 0)
				{
					// Each item chosen before the level is applied once through the item system,
					// with useInGame set to false.
					ItemStateDate itemState = new ItemStateDate();
					itemState.useInGame = false;
					
					foreach(ItemData itemData in this.itemDataList)
					{
						
			        	ItemType type = GameManager.Instance().ItemSystem.GetItemTypeByID(itemData.itemID);
						
						GameManager.Instance().ItemSystem.UseItem(type, itemState);
					}
				}
			});
		}
	}
	
	//~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~更新相关信息，刷新相关状态-------------------------------

	private void SetGameBackGround(string id)
	{
		// Picks one of five textures by level number in blocks of 32: 1 to 32 gives BackGround1,
		// 33 to 64 gives BackGround2, 65 to 96 gives BackGround3, 97 to 128 gives BackGround4, and
		// anything else gives BackGround5. For example, "040" parses to 40 and selects
		// BackGround2. Text that is not a number is treated as "001".
		int idd = 0;
		bool isSuccess = int.TryParse (id, out idd);
		if (!isSuccess)
		{
			id = "001";
		}
			
		int numbbb = int.Parse (id);
		// The scene must contain a ChangeBackGround object with a renderer, whose material gets
		// the texture.
		GameObject tempGamject = GameObjectUtil.FindObjectByType<ChangeBackGround> ().gameObject;
		if (numbbb <= 32 && numbbb >= 1)
		{
			tempGamject.renderer.material.mainTexture = 
				Resources.Load ("BackGround/BackGround1") as Texture;
		}
		else if (numbbb >= 33 && numbbb <= 64)
		{
			tempGamject.renderer.material.mainTexture = 
				Resources.Load ("BackGround/BackGround2") as Texture;
		}
		else if(numbbb >= 65 && numbbb <= 96)
		{
			tempGamject.renderer.material.mainTexture = 
				Resources.Load ("BackGround/BackGround3") as Texture;
		}
		else if(numbbb >= 97 && numbbb <= 128)
		{
			tempGamject.renderer.material.mainTexture = 
				Resources.Load ("BackGround/BackGround4") as Texture;
		}
		else
		{
			tempGamject.renderer.material.mainTexture = 
				Resources.Load ("BackGround/BackGround5") as Texture;
		}
		
	}
	
	/// <summary>
	/// Spawns characters only when no Pet exists yet, so a second call in the same scene does
	/// nothing. Battle levels place the hamster at PetSpawnPoint and an enemy of the level's type
	/// at EnemySpawnPoint; other levels use MiddleSpawnPoint. Enemy types other than Evilness and
	/// Dog spawn no enemy.
	/// </summary>
	private void SetTheRoleByLevelType(LevelInfoData data)
	{
		if (FindObjectOfType<Pet>() == null)
		{
			Transform hamster = SpawnHamster().transform;
			
			if (data.levelType == LevelEnum.Battle)
			{
				Transform hamsterPoint = GameObjectUtil.FindObjectByType<PetSpawnPoint>().transform;
				
				SpawnHamsterRoutine (hamster, hamsterPoint);
				
				
				
				Transform enemyPoint = GameObjectUtil.FindObjectByType<EnemySpawnPoint>().transform;
				
				if (data.enemyType == EnemyEnum.Evilness)
				{
					Transform enemy = SpawnEvilness().transform;
					
					SpawnEnemyRoutine ( enemy , enemyPoint, data );
				} 
				else if (data.enemyType == EnemyEnum.Dog)
				{
					Transform enemy = SpawnDog().transform;
				
					SpawnEnemyRoutine (enemy, enemyPoint, data);
				}
			}
			else
			{
				Transform hamsterPoint = GameObjectUtil.FindObjectByType<MiddleSpawnPoint>().transform; 
				SpawnHamsterRoutine (hamster, hamsterPoint);
			}
		}
	}
	
	/// <summary>
	/// One frame after spawning, parents the hamster to the spawn point with zeroed local position
	/// and rotation and unit scale, then calls OnSpwnFinished before Init.
	/// </summary>
	private void SpawnHamsterRoutine ( Transform _hamster, Transform parent)
	{
		ScheduledTaskManager.main.WaitForFrame(1).Then(()=>{
			
			_hamster.parent = parent;
			_hamster.name = "Marty";
			_hamster.localEulerAngles = Vector3.zero;
			_hamster.localPosition = Vector3.zero;
			_hamster.localScale = Vector3.one;
			
			Pet pet = _hamster.GetComponent<Pet>();
			pet.OnSpwnFinished();
			pet.Init();
		});
	}
	
	/// <summary>
	/// Both enemy types carry an Evilness component and are set up the same way; only the object
	/// name differs.
	/// </summary>
	private void SpawnEnemyRoutine ( Transform _enemy , Transform parent, LevelInfoData data)
	{
		ScheduledTaskManager.main.WaitForFrame(1).Then(()=>{
			
			_enemy.parent = parent;
			_enemy.localEulerAngles = Vector3.zero;
			_enemy.localPosition = Vector3.zero;
			_enemy.localScale = Vector3.one;
			
			if (data.enemyType == EnemyEnum.Evilness)
			{
				_enemy.name = "Evilness";
				Evilness evilness = _enemy.GetComponent<Evilness>();
				evilness.OnSpwnFinished();
				evilness.Init();
			}
			else if (data.enemyType == EnemyEnum.Dog)
			{
				_enemy.name = "Dog";
				Evilness dog = _enemy.GetComponent<Evilness>();
				dog.OnSpwnFinished();
				dog.Init();
			}
		});
	}
	
	/// <summary>
	/// The order matters. Pools are set up first, then the group transforms are found, so the tile
	/// and blocker caches can read their children. InitContainerArray fills _gridCoordinate, which
	/// CacheCurrentContainers needs, and the ground list must exist before UpdateColumnList. A new
	/// TileMerge drops any state left from the previous level.
	/// </summary>
	private void InitGameManager()
	{
		ObjectPoolManager.Init();
		
		this._quickSandTiles.Clear ();
		this._obstacleContainers.Clear();
		
		this._tileBlockers.Clear();
		
		AssetLibrary.Instance.InitObjectPool();
		EffectLibrary.GetInstance().InitObjectPool();
		GetFontTool.GetInstance().InitObjectPool();
		
		this._tileGameRoot = GameObjectUtil.FindTransformWithTag(GameTagEnum.TileGameRoot);
		this._tileGroupTransform = this._tileGameRoot.GetComponentInChildren<TileGroup>().transform;
		this._blockerGroupTransform = this._tileGameRoot.GetComponentInChildren<BlockerGroup>().transform;
		this._containerGroupTransform = this._tileGameRoot.GetComponentInChildren<ContainerGroup>().transform;

		leftOverMerging = false;
		
		tileMerge = new TileMerge();
		
		CacheCurrentTiles(); 										//Get references to "settled tiles" and mixed that with spawned tiles list
		CacheCurrentBlockers(); 									//Get references to blockers that are currently in scene

		InitContainerArray();
		
		CacheCurrentContainers ();

		InitTiles();
		
		tileMerge.UpdateColumnList (_groundContainers);             //Update the column list to initialize the first session

		// Stops a post check still running from the previous level, so it cannot act on the
		// rebuilt lists.
		if (mergePostCheckRoutine != null && mergePostCheckRoutine.Running) {
			mergePostCheckRoutine.Stop ();
		}
		
		// Every branch ends with a fresh HintRoutine; a running one is stopped first, so only one
		// hint countdown exists after init.
		if ( _hintRoutine == null)
		{
			_hintRoutine = new Task ( HintRoutine(), true);	
		}
		else if ( _hintRoutine.Running)
		{
			_hintRoutine.Stop();
			_hintRoutine = new Task ( HintRoutine(), true);	
		}
		else
		{
			_hintRoutine = new Task ( HintRoutine(), true);	
		}
		
		
		
		// Subscribers are notified before the delayed fill of empty containers starts.
		if (OnGameInitFinishedEvent != null)
			OnGameInitFinishedEvent ();
		
		UnfilledContainerCheck ();
	}
	
	private void CacheCurrentTiles()
	{
		this._activeTiles.Clear();
	
		Tile[] baseTile = _tileGroupTransform.GetComponentsInChildren<Tile>();
		
		foreach (Tile tile in baseTile)
		{
            if (tile.tileType != TileTypeEnum.Spawner)
            {
                this._activeTiles.Add(tile);
            }
		}
	}

	/// <summary>
	/// Initialises the board tiles, the tile, item and tile-blocker prefabs from the asset library,
	/// and any tiles placed under the blocker group.
	/// </summary>
	private void InitTiles(){
		foreach (Tile tile in activeTiles)
		{
			tile.InitTile();
		}

		List<GameObject> baseTiles = AssetLibrary.Instance.GetTileList();
		foreach (GameObject t in baseTiles)
		{
			Tile tile = t.GetComponent<Tile>();
			tile.InitTile();
		}

		List<GameObject> itemTiles = AssetLibrary.Instance.GetItemList();
		foreach (GameObject t in itemTiles)
		{
			Tile tile = t.GetComponent<Tile>();
			tile.InitTile();
		}

		List<GameObject> blockTiles = AssetLibrary.Instance.GetTileBlockerList();
		foreach (GameObject t in blockTiles)
		{
			Tile tile = t.GetComponent<Tile>();
			tile.InitTile();
		}

		Tile[] tileBlockers = blockerGroupTransform.GetComponentsInChildren<Tile> ();
		if (tileBlockers != null && tileBlockers.Length > 0) {
			foreach (Tile tile in tileBlockers) {
				tile.InitTile ();
			}
		}
	}
	
	//Cache Current Blockers
	private void CacheCurrentBlockers()
	{
		//Clear the array of blockers
		this._activeBlockers.Clear();
		// Every Blocker under the blocker group is listed; GetIceCount and GetStoneCount sum over
		// this list.
		Blocker[] baseBlockers = _blockerGroupTransform.GetComponentsInChildren<Blocker>();
		
		foreach (Blocker blocker in baseBlockers) 
		{
			this._activeBlockers.Add(blocker);
		}
	}

	private void UnfilledContainerCheck()
	{
		UnfilledContainerCheckRoutine ();
	}

	/// <summary>
	/// Unfilled container check routine.
	/// </summary>
	private void UnfilledContainerCheckRoutine ()
	{
		// Waits 0.5 seconds, then until CanTileMove allows movement, then another 0.5 seconds. It
		// then makes every normal, unfilled, uncaged, unspidered, non-obstacle container spawn. It
		// flags that container's ground column as changed, and one frame later runs
		// tileMerge.CheckDrop.
		ScheduledTaskManager.main.WaitFor (0.5f).Then (() => {
			ScheduledTaskManager.main.WaitUntil (this._canTileMoveDele).Then (() => {
				ScheduledTaskManager.main.WaitFor(0.5f).Then (() => {
					foreach (TileContainerBase tileContainer in this._currentContainers)
					{
						if (tileContainer.containerType == TileContainerTypeEnum.Normal 
						    && tileContainer.containerState == TileContainerStateEnum.Unfilled
						    && !tileContainer.isCaged
						    && !tileContainer.isSpidered
						    && !tileContainer.isObstacle) 
						{
							tileContainer.TriggerToSpawnAll ();							
							tileContainer.groundContainer.column.changed = true;
						}
					}
					
					ScheduledTaskManager.main.WaitForFrame(1).Then(() => {
						
						tileMerge.CheckDrop ();				
					});
				});
			});
		});
	}

	private UntilTaskPredicate _canTileMoveDele;

	/// <summary>
	/// Checks if the game state allows tiles to move
	/// </summary>
	/// <returns><c>true</c>, if tiles can move, <c>false</c> otherwise.</returns>
	private bool CanTileMove (float elapse){
		if (gameStateEnum == GameStateEnum.CantMoveTiles) {
			return false;
		}
		return true;
		
	}

	/// <summary>
	/// Gets the current containers
	/// </summary>
	private void CacheCurrentContainers()
	{
		// With gridCoordinate.y = 8, array rows 7 down to 0 become rowIds 1 to 8 in list order,
		// and array row 8 is left out. gridCoordinate.y must be a whole number, since its text
		// form is parsed as an int.
		this._currentContainers.Clear ();
		
		this._containerRowList.Clear ();

		float rows = this._gridCoordinate.y;

		int rowInt = int.Parse (rows.ToString());

		for(int i = rowInt-1; i >=0 ; i--) //The check order should be from top to the bottom
		{
			int rowNum = rowInt - i;
			ContainerRow r = new ContainerRow (rowNum);
			
			for (int j = 0; j < this._gridCoordinate.x ; j++)
			{
				TileContainerBase con = this._containerArray[j,i];
					
				this._currentContainers.Add(con);

				r.rowContainers.Add(con);
			}
			
			this._containerRowList.Add (r);
		}

		this._groundContainers.Clear ();

		// A foreach over a 2D array visits every cell, including the extra row, so ground
		// containers there are still collected.
		foreach(TileContainerBase con in this._containerArray)
		{
			if (con.containerType == TileContainerTypeEnum.Ground)
			{
				this._groundContainers.Add (con);
			}
		}
	}

	public void ResetTotalTileDestroyCount ()
	{
		TileGameManager._totalTileDestroyCount = 0;
	}
	/// <summary>
	/// 减少消除下落次数
	/// </summary>
	/// <param name="count">Count.</param>
	public void DecreaseMoveCount( int count ){
		// Only the current value is checked before subtracting: with _move at 0 or below, nothing
		// changes and an error is logged, while _move 1 minus 3 gives -2.
		if (_move > 0)
			_move -= count;
		else
			Debug.LogError ("Move gone negitive!");

		this.UpdateCondition ();
	}
	
	/// <summary>
	/// 增加消除下落次数
	/// </summary>
	/// <param name="count">Count.</param>
	public void IncreaseMoveCount( int count ){
		// Starts the clock on Times levels and clears inUsingItem on Moves levels. stepsCount
		// advances only while items remain to drop and the on-screen item count is below the
		// maximum. It then adds the moves, raises the condition event and runs the item-drop
		// countdown.
		if (levelInfoData.countType == CountEnum.Times && !canCountingDown)
		{
			canCountingDown = true;
		}
		
		if (levelInfoData.countType == CountEnum.Moves)
		{
			ConditionManager.Instance.inUsingItem = false;
		}
		
		if (ConditionConfig.Instance.ItemIndex < ConditionConfig.Instance.DropItemCount && Instance.currentItemInScreen < ConditionConfig.Instance.itemCountMax)
		{
			stepsCount++;
		}

		_move += count;
		UpdateCondition ();
		AfterMoveJudge();
	}
	
	/// <summary>
	/// The countdown only runs while readyToDropItem is true. With itemDropAfterMoves 3 it goes 3,
	/// 2, 1, 0; at 0 it reloads to 3 and sets canDropItem.
	/// </summary>
	public void AfterMoveJudge()
	{
		if (dropAfterMoves > 0 && readyToDropItem)
		{
			dropAfterMoves--;
		}
		
		if (dropAfterMoves == 0)
		{
			dropAfterMoves = itemDropAfterMoves;
			canDropItem = true;
		}
	}
	
	/// <summary>
	///	增加消除得分
	/// </summary>
	/// <param name="count">Count.</param>
	public void IncreaseScoreCount( int count ){
		_score += count;
		this.UpdateCondition ();
	}
	
	
	/// <summary>
	/// Writes moves and score into the shared _con; timeRemain is updated only by
	/// UpdateConditionAfterMergeOver.
	/// </summary>
	void UpdateCondition ()
	{
		this._con.moves = this._move;
		this._con.scores = this._score;
		
		if (OnConditionChangeEvent != null)
		{
			OnConditionChangeEvent (this._con);
		}
	}
	
	void UpdateConditionAfterMergeOver ()
	{
		this._con.moves = this._move;
		this._con.timeRemain = this._time;
		this._con.scores = this._score;
		
		if (OnConditionAfterMoveChangeEvent != null)
		{
			OnConditionAfterMoveChangeEvent (this._con);
		}
	}
	
	/// <summary>
	/// Increases the ice count.
	/// </summary>
	/// <param name="count">Count.</param>
	public void IncreaseIceCount (int count)
	{
		_ice += count;
		if (OnIceChangeEvent != null)
		{
			OnIceChangeEvent (this._ice);
		}
	}
	
	/// <summary>
	/// Increases the stone count.
	/// </summary>
	/// <param name="count">Count.</param>
	public void IncreaseStoneCount (int count)
	{
		_stone += count;
		if (OnStoneChangeEvent != null)
		{
			OnStoneChangeEvent (this._stone);
		}
	}	
	
	/// <summary>
	/// Increases the item count.
	/// </summary>
	/// <returns>The item count.</returns>
	/// <param name="type">Type.</param>
	public void IncreaseItemCount (ItemTypeEnum type)
	{
		// Increments the count of an existing entry of the same type and returns; otherwise it
		// appends a new entry with count 1. Either way, handlers receive the whole list. For
		// example, collecting two of the same type gives one entry with count 2.
		if (itemList != null && itemList.Count > 0)
		{
			for (int i = 0; i < itemList.Count; i++)
			{
				if (itemList [i].itemType == type)
				{
					itemList [i].itemCount++;
					if (OnCollectionChangeEvent != null)
					{
						OnCollectionChangeEvent (itemList);
					}
					return;
				}
			}
		}
		
		ItemCollectModel model = new ItemCollectModel ();
		model.itemType = type;
		model.itemCount = 1;
		itemList.Add (model);
		
		if (OnCollectionChangeEvent != null)
		{
			OnCollectionChangeEvent (itemList);
		}
	}
    /// <summary>
    /// 向动画控制器发送消息
    /// </summary>
    /// <param name="_enum"></param>
    public void SentItemToAnimation (ItemTypeEnum _enum)
    {
        // Only battle levels forward the item to the enemy and hamster animation controllers.
        if (levelInfoData.levelType != LevelEnum.Battle)
            return;
        NotifyUtil.SendNotifyToEnemy ("UpdateAnimation", _enum);
        NotifyUtil.SendNotifyToHamster ("UpdateAnimation", _enum);
    }
	
	/// <summary>
	/// Resets the count time.
	/// </summary>
	public void ResetCountTime()
	{
		// Both fields are zeroed together, so Update's truncation restarts the clock from 0
		// seconds.
		deltaTime = 0;
		_time = 0;
	}
	
	public void DecreaseCountTime (int amount)
	{
	}
	
	/// <summary>
	/// Increases the count time.
	/// </summary>
	/// <returns>The count time.</returns>
	/// <param name="amount">Amount.</param>
	public void IncreaseCountTime(int amount)
	{
		// Extends the time limit by the given number of seconds on Times levels; other count types
		// ignore the call.
		if (levelInfoData.countType != CountEnum.Times)
			return;
		
		targetTime += amount;
	}
	
	/// <summary>
	/// 重设combo
	/// </summary>
	/// <returns>The combo count.</returns>
	public void ResetComboCount(){
		if (_combo != 0)
		{
			_combo = 0;
		}
	}
	
	/// <summary>
	/// Gets the  combo score ( according to the amount of combo
	/// </summary>
	/// <returns>The score.</returns>
	public int GetComboScore( int oldScore ){
		// Adds one extra copy of the base score per combo step; for example, oldScore 50 with
		// _combo 2 gives 50 + 100 = 150.
		int score = (oldScore + oldScore * _combo);	
		return score;
	}
	
	/// <summary>
	/// Increases the tile drop counter
	/// </summary>
	public void IncreaseDropCount()
	{
		_tileDroppedCount++;
	}
	
	public void IncreaseSlideCount()
	{
		_slideCount++;
	}
	
	public void DecreaseDropCount()
	{
		
		// Clamped at 0 with an error log, so extra decrements cannot leave isDroping stuck on.
		_tileDroppedCount--;
		if (_tileDroppedCount < 0)
		{
			_tileDroppedCount = 0;
			Debug.LogError("drop count go negitive");
		}
	}
	
	public void DecreaseSlideCount()
	{
		_slideCount--;
		if (_slideCount < 0)
		{
			_slideCount = 0;
			Debug.LogError("slide count go negitive");
		}
	}
	
	/// <summary>
	/// Spawns the dog.
	/// </summary>
	/// <returns>The dog.</returns>
	public GameObject SpawnDog()
	{
		// Any exception from the asset library or pool is logged and turned into a null return.
		try
		{
			Transform prefab = AssetLibrary.Instance.GetDogPrefab();
			GameObject go = ObjectPoolManager.Spawn(prefab, Vector3.zero, Quaternion.identity);
			return go;
		} 
		catch (System.Exception e)
		{
			Debug.LogException(e);
			return null;
		}
	}

	/// <summary>
	/// Spawns the evilness.
	/// </summary>
	/// <returns>The evilness.</returns>
	public GameObject SpawnEvilness()
	{
		try
		{
			Transform prefab = AssetLibrary.Instance.GetEvilnessPrefab();
			GameObject go = ObjectPoolManager.Spawn(prefab, Vector3.zero, Quaternion.identity);
			return go;
		} 
		catch (System.Exception e)
		{
			Debug.LogException(e);
			return null;
		}
	}

	/// <summary>
	/// Spawns the hamster.
	/// </summary>
	/// <returns>The hamster.</returns>
	public GameObject SpawnHamster()
	{
		try
		{
			Transform prefab = AssetLibrary.Instance.GetHamsterPrefab();
			GameObject go = ObjectPoolManager.Spawn(prefab, Vector3.zero, Quaternion.identity);
			return go;
		} 
		catch (System.Exception e)
		{
			Debug.LogException(e);
			return null;
		}
	}
	
	/// <summary>
	/// Spawns the tile.
	/// </summary>
	/// <returns>The a Tile GameObject.</returns>
	/// <param name="pos">Position.</param>
	public GameObject SpawnTile( Vector3 pos )
	{
		try
		{
			Transform prefab = AssetLibrary.Instance.GetTilePrefab();
			GameObject go = ObjectPoolManager.Spawn(prefab, pos, Quaternion.identity);
			return go;
		} 
		catch (System.Exception e)
		{
			Debug.LogException(e);
			return null;
		}
	}
	
	//Handler Management

	/// <summary>
	/// Ises the on move completed event registered.
	/// </summary>
	/// <returns><c>true</c>, if on move completed event registered was ised, <c>false</c> otherwise.</returns>
	/// <param name="testFunction">Test function.</param>
	public bool IsOnMoveCompletedEventRegistered (MoveFinishedHandler testFunction)
	{
		// Compares each entry of the invocation list using delegate equality, which matches on the
		// same method and target instance.
		bool isExist = (false);
		if (OnMoveFinishedEvent != null)
		{
			foreach (System.Delegate handler in OnMoveFinishedEvent.GetInvocationList())
			{
				if (handler == (System.Delegate) testFunction)
				{
					isExist = (true);	
				}
				
				
			}
		}
		
		return (isExist);	
	}	
	
	
	/// <summary>
	/// Loop counters for the phases of MergePostCheckRoutine, zeroed at its start and shown only by
	/// the debug key and the overlay.
	/// </summary>
	private int _layerOne = 0;
	private int _layerTwo = 0;
	private int _layerThree = 0;
	private int _layerFour = 0;
	
	//Container Array

	/// <summary>
	/// try to find all containers
	/// </summary>
	private void InitContainerArray()
	{
		// Fills the container array by casting a ray at each grid cell, including one extra row.
		// Every cell needs a TileContainer collider, because the hit's collider is used without a
		// check.
		this._layOut = GameObjectUtil.FindObjectByType<TileGameLayout>();
		this._grid = this._layOut.GetComponent<GFRectGrid>();
		
		this._gridCoordinate = this._layOut.gridCoordinate;

		this._configedCoordinate = this._layOut.levelContainerArray;

		this._containerArray = new TileContainerBase[(int)this._gridCoordinate.x, (int)this._gridCoordinate.y + 1];
		
		for (int row = 0; row < this._gridCoordinate.y + 1; row ++ ) 
		{
			for(int col = 0; col < this._gridCoordinate.x; col ++ )
			{
				// Rows are passed as negative grid y, so array row r is the cell at grid position
				// (col, -r).
				Vector3 localPos = this._grid.GridToWorld( new Vector3((float)col,(float)(-row),0.0f));
				RaycastHit2D results = this._rayCaster.CastRayForward (
					localPos, this._cLayerMask);	
			
				TileContainerBase con = results.collider.GetComponent <TileContainerBase>();
				this._containerArray[col,row] = con;
			}
		}
	}

	/// <summary>
	/// Update the stock state of each tiles
	/// </summary>
	private void UpdateStockState ()
	{
		foreach (TileContainerBase con in _currentContainers)
		{
			con.UpdateStockState();
		}
	}

	/// <summary>
	/// Updates the state of the ground container.
	/// </summary>
	private void UpdateGroundContainerState ()
	{
		foreach (TileContainerBase con in _currentContainers)
		{
			con.UpdateGroundContainer ();
		}
	}
	
	
	//Tile Utilities

	/// <summary>
	/// Determines if tiles are all still
	/// </summary>
	/// <returns><c>true</c> if is tiles all still; otherwise, <c>false</c>.</returns>
	public bool CheckIfTilesStill ()
	{
		// Tiles without a currentTile are skipped and count as still; an empty tile list gives
		// true.
		bool stillTest = true;
		
		foreach(Tile tile in this._activeTiles)
		{
			if (tile.currentTile != null && !tile.currentTile.TestStationaryState())
			{
				stillTest = false;
				break;
			}
		}
		
		return stillTest;
	}
	
	public bool CheckTilesSliding()
	{
		// A tile booked for a slide counts as sliding even before its slide state begins.
		bool slideTest = false;

		foreach(Tile tile in this._activeTiles)
		{
			if (tile.currentTile != null && ( tile.currentTile.TestSlideState() || tile.isBookedForSlide ))
			{
				slideTest = true;
				break;
			}
		}
		return slideTest;
	}
	
	public bool CheckTilsDropping()
	{
		bool dropTest = false;

		foreach(Tile tile in this._activeTiles)
		{
			if (tile.currentTile != null && tile.currentTile.TestDropState())
			{
				dropTest = true;
				break;
			}
		}
		return dropTest;
	}

	//Post Check

	//This is the check routine that allows isInMergePostCheckRoutine to execute once..
	
	public void MergePostCheck ()
	{
		// A new routine starts only when none is running, so calls made during a check are
		// ignored; that check's own rescans pick up later changes.
		if (mergePostCheckRoutine == null)
		{
			mergePostCheckRoutine = new Task(MergePostCheckRoutine(), true);
		}
		else
		{
			if (!mergePostCheckRoutine.Running)
				mergePostCheckRoutine = new Task(MergePostCheckRoutine(), true);
		}
	}	

	/// <summary>
	/// Merges the post check routine.
	/// </summary>
	/// <returns>The post check routine.</returns>
	private IEnumerator MergePostCheckRoutine ()
	{
		// Waits for the board to settle, then repeatedly scans still rows for matches, merging one
		// match per pass, until every row has been checked. It then releases the move lock through
		// a delayed ReleaseMoveLock.
		_layerOne = 0;
		_layerTwo = 0;
		_layerThree = 0;
		_layerFour = 0;
		this.isInMergePostCheckRoutine = true;
		
		this.moveLock = true;
		// While tiles slide, the loop polls every frame; otherwise each pass also waits 0.05
		// seconds.
		while ( this.CheckTilesSliding () 
		       || this.destroying 
		       || !this.CheckIfTilesStill ()
		       || this.CheckTilsDropping ()
		       )
		{
			_layerOne++;
			yield return null;
			if (!CheckTilesSliding ())
			{
				yield return new WaitForSeconds (0.05f);
			}
		}
		
		bool rowAllChecked = false;
		
		foreach (ContainerRow row in this._containerRowList)
		{
			row.isChecked = false;
		}
		
		while (!rowAllChecked)
		{
			_layerTwo ++;
			
			// After more than 10 passes, PostCheckCleanUp marks every row still and checked, so
			// RowAllCheckeTest ends the loop unless a match clears the flags again. Its own
			// MergePostCheck call does nothing while this routine is running.
			if (_layerTwo > 10)
			{
				this.PostCheckCleanUp (); 
			}
			
			yield return null;
			yield return null;
			
			while (
				this.CheckTilesSliding ()
				|| this.destroying 
				|| ! this.CheckIfTilesStill ()
				|| this.CheckTilsDropping ())
			{
				_layerFour++;
				yield return null;
				if (!CheckTilesSliding ())
				{
					yield return new WaitForSeconds (0.05f);
				}
			}
			
			this.rowsToBeTested.Clear ();
			
			TileMatchResult res = new TileMatchResult ();
			// Rows are scanned in list order. Each still row joins a window; once it holds 4 rows,
			// MatchStill tests indices 0 to 3, and on no match the oldest row is dropped so the
			// window slides by one. For example, with 8 still rows the windows are rows 1 to 4, 2
			// to 5, 3 to 6, 4 to 7 and 5 to 8. A row that is not still ends this pass and leaves
			// later rows unchecked.
			foreach (ContainerRow row in this._containerRowList)
			{
				_layerThree ++;
				row.UpdateRowState ();
				
				if (row.isRowStill)
				{
					if (!this.rowsToBeTested.Contains (row))
					{
						this.rowsToBeTested.Add (row);
					}
					
					row.isChecked = true;
					
					if (this.rowsToBeTested.Count >= 4)
					{
						yield return null;
						
						res = this.tileMatch.MatchStill 
							(this.rowsToBeTested, 0, this.rowsToBeTested.Count - 1);
						
						// On a match, every row is marked unchecked so the whole board is
						// rescanned after the merge. The combo grows, and the combo event fires
						// only at 2 and 4, before the match is merged and the pass ends.
						if (res.matchType != TileMatchType.NoMatch)
						{
                            yield return new WaitForSeconds (0.2f);
	
                            foreach (ContainerRow row1 in this.containerRowList)
                            {
                                row1.isChecked = false;
                            }

                            if (this.canCombo)
                            {
                                this._combo++;

                                if (this._combo == 2)
                                {
                                    if (OnCheckComboEvent != null)
                                    {
                                        OnCheckComboEvent(this._combo);
                                    }
                                }
                                else if (this._combo == 4)
                                {
                                    if (OnCheckComboEvent != null)
                                    {
                                        OnCheckComboEvent(this._combo);
                                    }
                                }
                            }
                            
                            this.tileMerge.MergeMatch(res);
                            
							break;
						}

						this.rowsToBeTested.RemoveAt (0);
					}
				}
				else
				{
					break;
				}
			}
			
			rowAllChecked = this.RowAllCheckeTest ();
			
			yield return null;
		} 
		yield return new WaitForSeconds (0.1f);
		// Invoke calls the method by its name string, so renaming ReleaseMoveLock would silently
		// stop the release.
		Invoke ("ReleaseMoveLock", 0.1f);
		
	}
	
	/// <summary>
	/// Forces every row to count as still and checked, then makes each normal, unfilled,
	/// non-isolated container forget its registered tile and re-evaluate spawn and drop. A new post
	/// check is requested only if such a container was found.
	/// </summary>
	private void PostCheckCleanUp ()
	{
		bool hasUnfilledContainer = false;
		
		foreach (ContainerRow row in this.containerRowList)
		{
			row.isRowStill = true;
			row.isChecked = true; 
		}
		
		foreach (TileContainerBase con in this.currentContainers)
		{
			if (con.containerType == TileContainerTypeEnum.Normal
			    && con.containerState == TileContainerStateEnum.Unfilled
			    && !con.isIsolated)
			{
				con.registeredTile = null;
				con.TriggerSpawnAndDropEvaluate ();
				
				hasUnfilledContainer = true;
			}
		}
		
		if (hasUnfilledContainer)
		{
			this.MergePostCheck ();							
		}
	}
	
	/// <summary>
	/// An empty row list counts as all checked.
	/// </summary>
	private bool RowAllCheckeTest()
	{
		bool rowAllChecked = true;
		
		foreach (ContainerRow row in this._containerRowList)
		{
			if (!row.isChecked)
			{
				rowAllChecked = false;
				break;
			}
		}
		
		return (rowAllChecked);
	}

	/// <summary>
	/// Releases the m_move lock.
	/// </summary>
	private void ReleaseMoveLock ()
	{
        // Picks a praise sound from the final combo: 2 gives GoodJob, 3 gives Cool, 4 gives
        // Perfect, and 5 or more gives Awesome; 0 and 1 play nothing.
        switch (this._combo)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("GoodJob"));
                break;
            case 3:
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("Cool"));
                break;
            case 4:
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("Perfect"));
                break;
            case 5:
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("Awesome"));
                break;
            default:
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("Awesome"));
                break;
        }

        this._combo = 0;
		
		this.moveLock = false;

		this.isInMergePostCheckRoutine = false;
		
		this.overallChecked = false;
		
		this.isDoubleSpecial = false;
		
		this.UpdateCondition ();
		
		this.PostCheckCleanUp ();
		
		// Cascades before the first item use are not reported as moves; in this class,
		// StartUseItem(true) is what clears gameJustStarted.
		if (!gameJustStarted)
		{
			if (OnMoveFinishedEvent != null)
			{
				OnMoveFinishedEvent (_move);
			}
		}
	}

	/// <summary>
	/// Tests the tile stationary state.
	/// </summary>
	/// <returns><c>true</c>, if tile stationary state was tested, <c>false</c> otherwise.</returns>
	private bool TestTilesStationaryState()
	{
		// Unlike CheckIfTilesStill, this does not skip tiles whose currentTile is null.
		bool stillTest = (true);
		
		foreach (Tile tile in this._activeTiles)
		{
			if (!tile.currentTile.TestStationaryState())
			{
				stillTest = (false);
				break;
			}
		}
		
		return (stillTest);
	}
	
	private bool HaveSliderCheckPoint ()
	{
		bool haveSlider = (false);
		
		foreach (TileContainerBase con in this._currentContainers)
		{
			if (con.isSliderTriggerPoint)
			{
				haveSlider = (true);
			}
		}
		
		return (haveSlider);
	}
	
	
	/// <summary>
	/// Starts the end-of-level sequence. Combos and per-move checks are disabled, and the number of
	/// remaining moves that will become bombs is stored.
	/// </summary>
	public void ToCheckSpecial (int _leftCount, bool isWin)
	{
		canCombo = false;
		leftType = 0;
		leftTypeCount = _leftCount;
		_spcialDestruckRoutine = new Task(SpecialCheckRoutine (isWin), true);
	}
	
	private Task _spcialDestruckRoutine;

	/// <summary>
	/// Holds the move lock, waits for the board to go idle and shows the award time. On a win it
	/// notifies the characters and sets isAward. It then detonates leftover specials until none
	/// remain and moves on to converting the remaining moves.
	/// </summary>
	private IEnumerator SpecialCheckRoutine (bool isWin)
	{
		moveLock = true;
		yield return new WaitForSeconds (0.2f);
		// The board counts as idle only when TileMerge is not merging and none of the
		// special-check, post-check, destroying, sliding, dropping or tile-moving flags is set;
		// the same test appears in each end-of-level routine.
		while (tileMerge.merging ||
			isInTriggerSpecialCheckRoutine || isInMergePostCheckRoutine || destroying || isSliding || isDroping || isTileMoveing)
		{
			yield return null;
		}

		if (OnShowAwardTimeEvent != null)
		{
			OnShowAwardTimeEvent ();
		}
		
		yield return new WaitForSeconds (1.5f);

		if (isWin)
		{
			NotifyUtil.SendNotifyToHamster ("OnWin", null);

			if (ConditionConfig.Instance.levelType == LevelEnum.Battle)
			{
                NotifyUtil.SendNotifyToEnemy("Loose", null);


			}
			
			ConditionManager.Instance.isAward = true;
		}

		bool hasSpecial = this.CheckTileHasSpecial ();
		while (hasSpecial)
		{
			tileMerge.MergeLeftoverSpecial ();
			
			while (tileMerge.merging ||
				isInTriggerSpecialCheckRoutine || isInMergePostCheckRoutine || destroying || isSliding || isDroping || isTileMoveing)
			{
				yield return null;
			}
			
			yield return new WaitForSeconds (0.05f);

			//Check have special or not!
			hasSpecial = this.CheckTileHasSpecial ();
		}
		
		StartCoroutine (ChangeMovesLeft ());
	}

	/// <summary>
	/// With no remaining moves, it waits for the board to go idle and ends the win-score check at
	/// once. Otherwise it converts leftTypeCount moves into bombs, waits for that merge, and runs
	/// the final leftover check.
	/// </summary>
	private IEnumerator ChangeMovesLeft ()
	{
		if (leftTypeCount <= 0)
		{	
			while (tileMerge.merging ||
				isInTriggerSpecialCheckRoutine || isInMergePostCheckRoutine || destroying || isSliding || isDroping || isTileMoveing)
			{
				yield return null;
			}
			
			if (OnWinScoreCheckOverEvent != null)
			{
				OnWinScoreCheckOverEvent ();
			}
			
			yield break;
		}

		while (tileMerge.merging ||
			isInTriggerSpecialCheckRoutine || isInMergePostCheckRoutine || destroying || isSliding || isDroping || isTileMoveing)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds (1.0f);		
		
		tileMerge.ConvertLeftMoveToBomb (leftTypeCount);
		
		while (tileMerge.merging)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds (0.1f);
		this.FinialLeftOverCheck ();
		
		Debug.Log ("===== exit Move Left routine =====");
	}

	public void FinialLeftOverCheck ()
	{
		StartCoroutine(FinalyLeftOverCheckRoutine ());
	}
	
	/// <summary>
	/// Repeats the special-detonation loop on whatever the bomb conversion left on the board. It
	/// then raises OnWinScoreCheckOverEvent and releases the move lock.
	/// </summary>
	private IEnumerator FinalyLeftOverCheckRoutine ()
	{
		Debug.LogWarning ("===== In final Check =====");
		while (tileMerge.merging ||
			isInTriggerSpecialCheckRoutine || isInMergePostCheckRoutine || destroying || isSliding || isDroping || isTileMoveing)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);
		//Check have special or not!
		bool hasSpecial = this.CheckTileHasSpecial ();
		while (hasSpecial)
		{
			tileMerge.MergeLeftoverSpecial ();
			
			while (tileMerge.merging ||
				isInTriggerSpecialCheckRoutine || isInMergePostCheckRoutine || destroying || isSliding || isDroping || isTileMoveing)
			{
				yield return null;
			}
			
			yield return new WaitForSeconds (0.05f);

			//Check have special or not!
			hasSpecial = this.CheckTileHasSpecial ();
		}
		
		Debug.LogWarning ("===== Exit final Check =====");
		
		yield return new WaitForSeconds (0.2f);
		if (OnWinScoreCheckOverEvent != null)	
		{
			OnWinScoreCheckOverEvent ();
		}
		moveLock = false;
	}
	
	/// <summary>
	/// Replaces the stored count instead of subtracting from it, and reports the new value to
	/// listeners.
	/// </summary>
	public void DecreaeLeftOverMoveCount( int moveLeft){
		leftTypeCount = moveLeft;

		if (OnLeftCountEvent != null)
			OnLeftCountEvent (moveLeft);
	}
	
	
	private bool HasInt (int random, List<int> _randomList)
	{
		bool hasInt = false;
		for (int i = 0; i < _randomList.Count; i++)
		{
			if (_randomList [i] == random)
			{
				hasInt = true;
			}
		}
		
		return(hasInt);
	}
	
	
	//Get the special tile in tile array
	public bool CheckTileHasSpecial ()
	{
		// Tiles with no container or in a caged container are ignored; any one of the five special
		// types makes it return true at once.
		bool has = false;

		for (int i = 0; i < this.activeTiles.Count; i++)
		{
			TileContainerBase tempContainer = this.activeTiles [i].GetCurrentContainer ();
			
			if (tempContainer != null && !tempContainer.isCaged)
			{
				if (activeTiles [i].tileType == TileTypeEnum.SpecialHorizon 
				    || activeTiles [i].tileType == TileTypeEnum.SpecialVertical
				    || activeTiles [i].tileType == TileTypeEnum.MatchT
				    || activeTiles [i].tileType == TileTypeEnum.Super
				    || activeTiles [i].tileType == TileTypeEnum.MatchFive)
				{
					has = true;
					return has;
				}
			}
		}

		return has;
	}
	
	/// 测试结果,方块总是在容器容不下时读取非空的 targetContainer 引起矩阵拷贝错误----用等待协程的方法解决
	private void RefreshTileRoutine ()
	{
		ScheduledTaskManager.main.WaitForFrame(1).Then (() => {
			RefreshAllTiles();
		});
	}
	
	/// <summary>
	/// Removes ready-made matches, then rerolls the board if no move is possible, as the load path
	/// does when refresh is off.
	/// </summary>
	private void ReinitTileRoutine()
	{
		InitTileNotSelfMatched();
		bool test = CheckAllTileHasMatched();
		if (!test)
		{
			SwitchAllTilesMatched();
		}
	}
	
	/// <summary>
	/// Rerolls every tile element, then keeps rerolling until a move exists and no match is
	/// ready-made.
	/// </summary>
	private void RefreshAllTiles()
	{
		SwitchTileElement();
		SwitchAllTilesMatched();	
	}
	
	
	private void SwitchTileElement()
	{
		for (int i = 0; i < activeTiles.Count; i++)
	  	{
			activeTiles[i].SwitchTileElementEnum();			
	  	}
	}
	
	/// <summary>
	/// Checks all tile potential matches
	/// </summary>
	/// <returns><c>true</c>, if all m_tile has matched, <c>false</c> otherwise.</returns>
	
	private bool CheckAllTileHasMatched()
	{
		// Tries three kinds of move in turn: an ordinary potential match, a MatchFive ball next to
		// a normal tile, and two specials together. The first tile that qualifies fills hintTiles
		// with its tilePotentialMatch. hintTiles is cleared first, so a false result leaves it
		// empty.
		bool hasMatched = false;
		hintTiles.Clear();
		
		foreach (Tile m_tile in activeTiles)
		{			
			if (m_tile != null && m_tile.gameObject.activeSelf && m_tile.currentTile != null
				&& !m_tile.currentTile.TestDestroyState() && m_tile.CheckPotentialMatch())
			{
				hasMatched = true;
				foreach (Tile ti in m_tile.tilePotentialMatch)
				{
					if (!hintTiles.Contains(ti))
					{
						hintTiles.Add(ti);
					}
				}
				break;
			}
		}

		if (!hasMatched)
		{
			List<Tile> _tempEnergyTiles = this.GetEnergyBallFive ();

			foreach(Tile m_tile in _tempEnergyTiles)
			{
				if(m_tile != null && m_tile.gameObject.activeSelf && m_tile.currentTile != null
					&& !m_tile.currentTile.TestDestroyState () && tileMatch.CheckFiveNormalMatch (m_tile))
				{
					hasMatched = true;
					foreach (Tile ti in m_tile.tilePotentialMatch)
					{
						if (!hintTiles.Contains(ti))
						{
							hintTiles.Add(ti);
						}
					}
					break;
				}
			}
		}

		if (!hasMatched)
		{
			foreach (Tile m_tile in activeTiles)
			{
				if (m_tile != null && m_tile.gameObject.activeSelf && m_tile.currentTile != null
				    && !m_tile.currentTile.TestDestroyState () && tileMatch.CheckTwoSpecialMatch (m_tile))
				{
					hasMatched = true;
					
					foreach (Tile ti in m_tile.tilePotentialMatch)
					{
						if (!hintTiles.Contains(ti))
						{
							hintTiles.Add(ti);
						}
					}
					break;
				}
			}	
		}
		
		return hasMatched;
	}
	
	Task _hintRoutine;
	/// <summary>
	/// Restarts the countdown and turns off the animation on the current hint tiles;
	/// _animationStarted is cleared so the hint can show again.
	/// </summary>
	public void ResetHintCountDownTime()
	{
		_hitTimeCountDown = _configData.hintTime;
		_animationStarted = false;
		foreach (Tile tile in hintTiles)
		{
			tile.ToggleHintAnimation(false);
		}
	}
	
	bool _animationStarted = false;
	/// <summary>
	/// Runs for the life of its Task. While the board is busy or leftover merging runs, the
	/// countdown pauses. Otherwise Time.deltaTime is subtracted once per loop pass, and at zero the
	/// hint tiles animate once until ResetHintCountDownTime restarts the countdown.
	/// </summary>
	private IEnumerator HintRoutine()
	{
		_hitTimeCountDown = _configData.hintTime;
		_animationStarted = false;
		while (true)
		{
			while (destroying || isSliding || isDroping || 
				isInMergePostCheckRoutine || isTileMoveing || leftOverMerging)
				{
					yield return null;
				}
				
			yield return new WaitForEndOfFrame();

			_hitTimeCountDown -= Time.deltaTime;

			
			if (_hitTimeCountDown <= 0 && !_animationStarted && !leftOverMerging && !ConditionManager.Instance.isGameOver)
			{
				foreach (Tile tile in hintTiles)
				{
					tile.ToggleHintAnimation(true);
				}
				
				_animationStarted = true;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Switchs all tiles until a match is possible
	/// </summary>
	public void SwitchAllTilesMatched()
	{
		// Recurses until the board has a possible move and no ready-made match: no move means
		// reroll and retry. Otherwise ready-made matches are removed and the move check repeats,
		// rerolling again if that removal left no move. The hint countdown restarts only on
		// success, with hintTiles holding the last move found.
		Debug.Log("SwitchAllTilesMatched");	
		bool hasPotentialMatch = CheckAllTileHasMatched();

        if (!hasPotentialMatch)
        {
            SwitchTileElement();
            SwitchAllTilesMatched();
        }
        else
        {
            InitTileNotSelfMatched();
            hasPotentialMatch = CheckAllTileHasMatched();
            if (!hasPotentialMatch)
            {
                SwitchTileElement();
                SwitchAllTilesMatched();
            }
            else
            {
                ResetHintCountDownTime();
            }
        }
	}
	
	/// <summary>
	/// Re-initializes tiles until no tile is self matched
	/// </summary>
	public void InitTileNotSelfMatched()
	{
		// Restarts the scan from the first tile whenever any tile's CheckTileMatched returns true,
		// so it returns only after a full pass in which every call returned false.
		for (int i = 0; i < activeTiles.Count; i++)
		{
			bool ishas = activeTiles[i].CheckTileMatched();

			if (ishas)
			{
				InitTileNotSelfMatched();
				break;
			}
		}
	}
	
	//Get the ball tile
	public List<Tile> GetEnergyBallFive ()
	{
		List<Tile> _tiles = new List<Tile>();
		
		for (int i = 0; i < this.activeTiles.Count; i++)
		{
			if (activeTiles [i].tileType == TileTypeEnum.MatchFive)
			{
				_tiles.Add (activeTiles [i]);
			}
		}
		return (_tiles);
	}
	
	/// <summary>
	/// Ice counts 1 and HeavyIce counts 2; for example, 3 Ice and 2 HeavyIce give 7.
	/// </summary>
	public int GetIceCount ()
	{
		int iceCount = 0;
		
		for (int i = 0; i < this.activeBlockers.Count; i++)
		{
			if (activeBlockers [i].blockerType == BlockerTypeEnum.Ice)
			{
				iceCount++;
			}
			else if (activeBlockers [i].blockerType == BlockerTypeEnum.HeavyIce)
			{
				iceCount += 2;
			}
		}
		
		return iceCount;
	}
	
	/// <summary>
	/// CrackedStone counts 1, Stone counts 2, and SpecialStone counts its current durability.
	/// </summary>
	public int GetStoneCount ()
	{
		int stoneCount = 0;
		
		for (int i = 0; i < this.activeBlockers.Count; i++)
		{
			if (activeBlockers [i].blockerType == BlockerTypeEnum.CrackedStone)
			{
				stoneCount++;
			}
			else if (activeBlockers [i].blockerType == BlockerTypeEnum.Stone)
			{
				stoneCount += 2;
			}
			else if (activeBlockers [i].blockerType == BlockerTypeEnum.SpecialStone)
			{
				stoneCount += activeBlockers [i].durability;
			}
		}
		
		return stoneCount;
	}
	
	public int GetItemCount ()
	{
		int itemCount = 0;

		if (activeTiles == null || activeTiles.Count <= 0)
		{
			return itemCount;
		}
		for (int i = 0; i < activeTiles.Count; i++)
		{
			if (activeTiles [i].tileType == TileTypeEnum.Item)
			{
				itemCount++;
			}
		}
		
		return itemCount;
	}
	
	public bool InItemRecieving()
	{
		bool isIn = (false);
		if (activeTiles == null || activeTiles.Count <= 0)
		{
			return (isIn);
		}
		for (int i = 0; i < activeTiles.Count; i++)
		{
			if (activeTiles [i].tileType == TileTypeEnum.Item && activeTiles[i].inItemReciever)
			{
				isIn = (true);
				break;
			}
		}
		
		return (isIn);
	}
	
	/// <summary>
	/// Needs exactly three thresholds in ascending order and tests from the highest down. For
	/// example, thresholds 1000, 2000 and 3000 with score 2500 give 2 stars; any other list length
	/// gives 0.
	/// </summary>
	public int GetStarCount ( int score, List<StarStageModel> model )
	{
		int starCount = (0);
		List<StarStageModel> starInfo = model;
		
		if (starInfo == null || starInfo.Count != 3)
		{
			return (starCount);	
		}
		
		if (score >= starInfo[2].starScore)
		{
			starCount = (3);
		}
		else if (score >= starInfo[1].starScore)
		{
			starCount = 2;
		}
		else if (score >= starInfo[0].starScore)
		{
			starCount = 1;	
		}
		
		return (starCount);
	}

	public bool HasHadTheContainerBase (TileContainerBase _base)
	{
		bool hasHad = (false);
		if (twoSwappingContainers == null || twoSwappingContainers.Count <= 0)
		{
			return (hasHad);
		}
		
		foreach (TileContainerBase container in twoSwappingContainers)
		{
			if (container == _base)
			{
				hasHad = true;
				break;
			}
		}
		
		return (hasHad);
	}
	
	
	/// <summary>
	/// Raises the on move finished event.
	/// </summary>
	/// <param name="move">Move.</param>
	void OnMoveFinished (int move)
	{
		if(levelInfoData.levelType == LevelEnum.Battle)
		{
			NotifyUtil.SendNotifyToHamster ("PlayAnimation", null);
			NotifyUtil.SendNotifyToEnemy ("PlayAnimation", null);
		}
		else
		{
			NotifyUtil.SendNotifyToHamster ("PlayAnimation", null);
		}
		
		UpdateConditionAfterMergeOver();
		
		if ( canCombo && !ConditionManager.Instance.isGameOver)
		{
			StartCoroutine (WaitToCheck());
			if (moveControl != move)
			{
				moveControl = move; 
			}
			else
			{
				return;
			}

			if ( canCombo && levelInfoData.levelType == LevelEnum.Battle)
			{
				Counter();
			}
		}
	}
	
	/// <summary>
	/// An attack fires when attackTimeCount is a multiple of the current round and
	/// attackTimeControl is set, which happens only after a first call. For example, with round 3
	/// the checks see 1, 2, then 3, so the first attack comes on the third counted move and later
	/// ones every 3 moves. An attack resets the count and advances the attack index, wrapping at
	/// the end of the list.
	/// </summary>
	private void Counter()
	{
		if (levelInfoData.levelType != LevelEnum.Battle)
			return;
		float defaulAtt = 0;
		
		if (levelInfoData.enemyType == EnemyEnum.Evilness)
		{
			defaulAtt = ConfigContext.Instance.configFiles.scorePoint.defaultEvilnessAttack;
		}
		else
		{
			defaulAtt = ConfigContext.Instance.configFiles.scorePoint.defaultDogAttack;
		}
		
		//先检查攻击是否应该发生
		if ( attackTimeCount % _currentAttackRound == 0 && attackTimeControl)
		{
			attackTimeCount = 0;
			_currentAttackIndex++;
			if (_currentAttackIndex >= levelInfoData.evilnessAttackList.Count)
			{
				_currentAttackIndex = 0;
			}
			attackTimeControl = false;
			// This only predicts the hamster's death from its blood and the default attack; no
			// blood is subtracted here.
			if (Instance.hamsterBlood - defaulAtt <= 0)
			{
				Instance.hamsterDying = true;
			}
			
			// The dizzy and shoot animations are skipped when the enemy is already marked to die.
			if (!enemyWillDie)
			{
				NotifyUtil.SendNotifyToHamster("Dizzy", null);
				NotifyUtil.SendNotifyToEnemy("ShootWithStich", null);
			}
		}
		
		//否则更新攻击阈值
		_currentAttackRound = GetCurrentAttackRound (levelInfoData.evilnessAttackList);
		attackTimeCount ++;
		
		attackTimeControl = true;
	}
	/// <summary>
	/// An empty or null list gives _defaultAttack; otherwise the entry at the current attack index
	/// is used, capped at _roundMax. For example, list [2, 6] at index 1 gives 4.
	/// </summary>
	public int GetCurrentAttackRound ( List<int> attackList)
	{
		int round = (0);
		if (attackList == null || attackList.Count <= 0)
		{
			round = _defaultAttack;
		}
		else
		{
			round = attackList [_currentAttackIndex];
			
			if ( round >= _roundMax)
			{
				round = _roundMax;
			}
		}
		return (round);
	}
	
	public int _defaultAttack = 4;
	
	/// <summary>
	/// Each pass decides from the first ground container together with the sliding and destroying
	/// flags. Once the board is settled and 0.25 seconds have passed, it rechecks for a possible
	/// move, which also refreshes hintTiles. It raises OnShowNoMatchedEvent when no move exists and
	/// the game is not over.
	/// </summary>
	private IEnumerator WaitToCheck ()
	{
		bool test = true;
		
		while (test)
		{
			foreach ( TileContainerBase container in this._groundContainers)
			{
				if ( !container.isColumnStill 
				    || this.isSliding
				    || destroying)
				{
					test = true;
					break;
				}
				else
				{
					test = false;
					break;
				}
			}
			yield return null;
		}
		yield return new WaitForSeconds (0.25f);
		bool hasMatched = CheckAllTileHasMatched();

		if (!hasMatched && !ConditionManager.Instance.isGameOver && OnShowNoMatchedEvent != null)
		{
			OnShowNoMatchedEvent ();
		}
	}
	
	private void ResetDropItem()
	{
		dropAfterMoves = itemDropAfterMoves;
		readyToDropItem = false;
		canDropItem = false;
	}
	
	private void ResetBlood()
	{
		enemyBlood = 0;
		hamsterBlood = 0;
	}
	
	/// <summary>
	/// Resets the per-level counters, flags and battle state and replaces levelInfoData with a
	/// fresh object. The tile and container lists are left alone for InitGameManager to rebuild.
	/// </summary>
	private void ResetMe()
	{
		_move = 0;
		_lastMoveCount = 0;
		_time = 0;
		_combo = 0;
		_score = 0;
		_ice = 0;
		_stone = 0;
		moveControl = 0;
		
		itemList.Clear();
		
		canCombo = true; 
		gameJustStarted = true;
		
		ResetDropItem();
		
		twoSwappingContainers.Clear();
		
		canCountingDown = false;
		
		ResetCountTime ();
		
		
		_startUseItem = false;
		
		enemyWillDie = false;
		enemyDying = false;
		hamsterDying = false;
		_con.ResetMe();
		
		levelInfoData = new LevelInfoData();
		isInMergePostCheckRoutine = false;
		
		leftTypeCount = 0;
		leftType = 0;
		leftMovesContainer.Clear();
		
		attackTimeCount = 1;
		_currentAttackIndex = 0;
		
		attackTimeControl = false;
		
		moveLock = false;
		
		inMoveState = false;
		isDroping = false;
		isSliding = false;
		_slideCount = 0; 
		_tileDroppedCount = 0;
		isTileMoveing = false;
		
		totalTileDestroyCount = 0;
		overallChecked = false;
	}
	
	/// <summary>
	/// If Swapping occur but then is cancled, the swapping container need to be cleared as well
	/// swapp 以a被放到新容器里面,然后物理性验证发现是错误的操作,两个容器未能实现交换.此时还是需要 backswipe来 的 前置工作
	/// </summary>
	public void ClearSwapping()
	{
		// Each container in the swap list must hold a tile with an effect object, which is
		// returned to the pool before the list is cleared.
		if (twoSwappingContainers != null && twoSwappingContainers.Count > 0)
		{
			foreach (TileContainerBase temp in twoSwappingContainers)
			{
				Tile tempTile = temp.GetCurrentTile();

				ObjectPoolManager.Unspawn(tempTile._effectObj.transform);
			}
		}
		
		twoSwappingContainers.Clear();
	}
	/// <summary>
	/// Removes the two handlers that Awake subscribed; the quicksand handler is managed separately
	/// by hasQuickSand.
	/// </summary>
	void OnDisable ()
	{
		Loader.OnLevelLoadingCompleteEvent -= OnLevelLoadingComplete;
		
		OnMoveFinishedEvent -= OnMoveFinished;
	}
}
