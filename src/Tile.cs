/*
 * Runs one board tile: it takes taps and drags, scans nearby cells for matches, turns tiles into
 * special types, spreads quicksand and plays tile animations. EasyTouch gestures go to every
 * subscribed tile, and each handler keeps only gestures whose picked object is this tile; drags
 * then start a move, while taps and short drags in an item state go to UseItemFunction. Match
 * scans cast 2D rays along the container layer: the CheckMatch overloads fill the shared scratch
 * list _tempMatch, which CheckPotentialMatch* copy into _tilePotentialMatch, and CheckTileMatched
 * re-rolls colours to break runs of three. InitAwake must run before InitTile, and Start must run
 * before colours are re-rolled or animations played, since it sets the element count and the
 * animator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tile : TileBehaviour
{
    /// <summary>
    /// Strategy object for a double-special combination; DoubleSpecialMerge picks it from
    /// doubleSpecialType and then hands the merge to it.
    /// </summary>
    private DoubleSpecialMatchBase _doubleSpecialMatch;    
    private MatchBase _match;
    
    /// <summary>
    /// Scratch list shared by both CheckMatch overloads: each call clears it, and the caller reads
    /// it straight afterwards, so one CheckMatch result must be consumed before the next call.
    /// </summary>
    private List<Tile> _tempMatch = new List<Tile>();
    /// <summary>
    /// Rebuilt by CacheNeighbours on each call to InfectNeighboursToQuickSand; holds zero to four
    /// adjacent containers.
    /// </summary>
    private List<TileContainerBase> _neighbourContainers;
    /// <summary>
    /// Tiles found by the last directional potential-match check, with this tile added whenever
    /// that check succeeded.
    /// </summary>
    private List<Tile> _tilePotentialMatch;
    private List<Tile> _matchableTilesRow;
    private List<Tile> _matchableTilesCol;

    /// <summary>
    /// Queue of Move records; the public property can read it or replace it entirely.
    /// </summary>
    private Queue<Move> _moveInfo;
    
    public ShowScore showScore;
    /// <summary>
    /// Set true at the end of InitTile; SpawnBlockerRoutine reads it so a pooled tile builds its
    /// type handlers only once.
    /// </summary>
    public bool initialized;
    public bool isDroping;
    
    /// <summary>
    /// Public backing field for targetContainer; both names give access to the same reference.
    /// </summary>
    public TileContainerBase _targetContainer;
    private BoxCollider2D _collider;
    private tk2dSprite _tileSprite;
    /// <summary>
    /// Parent of the sprite; SetSpriteZ moves this transform on z, and GetSpriteRoot returns it.
    /// </summary>
    private Transform _spriteRoot;        
    private Animator _animator;

    public GameObject _effectObj;
    private GameObject _selfObject;
    /// <summary>
    /// Exclusive upper bound passed to Random.Range when a new element is drawn, so drawn values
    /// run from 1 to this minus one; Start sets it and it stays 0 when there is no ConditionConfig.
    /// </summary>
    private int _tileElementTypeCount;
    private TileConfigData _configData;
    private ConditionConfig _conditionConfig;

    /// <summary>
    /// Only Start sets this, and only for spawner tiles, so Start does not call InitTile twice.
    /// </summary>
    private bool isTileInitialized;
    /// <summary>
    /// Layer mask for the guide overlay; OnDragStart casts against it to ignore drags while a guide
    /// blocks this tile.
    /// </summary>
    private int _guideMask; 
    /// <summary>
    /// Animator state hashes are computed once here; the play methods compare them with the current
    /// state so they do not restart a clip that is already running.
    /// </summary>
    private int _landAnimationHash = Animator.StringToHash("Base.Land");
    private int _convertHash = Animator.StringToHash("Base.Convert");
    
    /// <summary>
    /// Frames left before newlyConverted is cleared; SetNewlyConverted loads it and LateUpdate
    /// counts it down.
    /// </summary>
    private int newlyConvertCountDown;
    /// <summary>
    /// Set once the countdown has cleared newlyConverted, so the clear happens once per
    /// SetNewlyConverted call and not on every later frame.
    /// </summary>
    private bool newlyConvertSet;

    /// <summary>
    /// Raised through OnGroundContainerReached; subscribers get the state that reached its ground
    /// container.
    /// </summary>
    public delegate void containerChangedHandler(TileBaseState state);
    public event containerChangedHandler OnGroundContainerReachedEvent;

    public delegate void ContainerTileDestroyHandler(TileContainerBase container);
    /// <summary>
    /// Shares the containerChangedHandler signature, so subscribers receive a TileBaseState; no
    /// method shown here raises it.
    /// </summary>
    public event containerChangedHandler OnCurrentContainerChanged;
    public event ContainerTileDestroyHandler OnContainerTileDestroyEvent;

    public delegate void animationCompleteHandler();
    public event animationCompleteHandler OnAnimationCompleteEvent;

    public delegate void delayContainerBelowDestoried(TileContainerBase container);
    public event delayContainerBelowDestoried OnDelayContainerBelowDestroiedEvent;

    /// <summary>
    /// Read-only views of the match lists; callers get the live list objects, which the next scan
    /// changes.
    /// </summary>
    public List<Tile> tilePotentialMatch { get { return _tilePotentialMatch; } }
    public List<Tile> matchableTilesRow { get { return _matchableTilesRow; } }
    public List<Tile> matchableTilesCol { get { return _matchableTilesCol; } }    
    public Queue<Move> moveInfo { get { return _moveInfo; } set { _moveInfo = value; } }
    public TileContainerBase targetContainer { get { return _targetContainer; } set { _targetContainer = value; } }
    public tk2dSprite tileSprite { get { return _tileSprite; } }
    public GameObject selfObject { get { return _selfObject; } }
    public TileConfigData configData { get { return _configData; } set { _configData = value; } }
    public ConditionConfig conditionConfig { get { return _conditionConfig; } }

    /// <summary>
    /// Pairs with OnDisable and OnDestroy: every enable subscribes to the gesture events, and every
    /// disable removes those handlers again.
    /// </summary>
    void OnEnable()
    {        
        SubscribeDragEvent();
    }
        
    void Awake()
    {        
        InitAwake();
    }

    /// <summary>
    /// Builds one behaviour object per tile type, each bound to this tile, then applies the current
    /// _tileType and _tileElementType through SetTile. Start calls it for spawners and
    /// SpawnBlockerRoutine calls it for fresh blockers; components cached by InitAwake must already
    /// exist.
    /// </summary>
    public void InitTile()
    {
        _tileItem = new TileItem(this);
        _tileNormal = new TileNormal(this);
        _tileSpawner = new TileSpawner(this);
        _tileSpider = new TileSpider(this);
        _tileVerticalSpecial = new TileVerticalSpecial (this);        
        _tileHorizontalSpecial = new TileHorizontalSpecial (this);                        
        _tileFiveSpecial = new TileFiveSpecial (this);
        _tileBlockerColorStar = new TileBlockerColorStar(this);
        _tileBlockerQuickSand = new TileBlockerQuickSand (this);
        _tileT = new TileT (this);
        _tileDoubleObstacle = new TileBlockerDoubleObstacle(this);
        _tileDiscolourTile = new TileDiscolourTile(this);
        _tileTimeBonus = new TileTimeBonus(this);
        _tileTimeBomb = new TileTimeBomb(this);

        // Runs after all handler objects exist, so SetTile can switch to any of them.
        SetTile(_tileType, _tileElementType, true);
        initialized = true;
    }

    /// <summary>
    /// Caches components, masks and config once per object, and creates the lists the match scans
    /// reuse so those scans need no new allocations.
    /// </summary>
    protected override void InitAwake()
    {
        base.InitAwake();
        _selfObject = this.gameObject;
        initialized = false;

        _guideMask = LayerMaskUtil.GetRaycastLayer (LayerMaskEnum.GuideMask);
        _tilePotentialMatch = new List<Tile> ();
        _matchableTilesRow = new List<Tile> ();
        _matchableTilesCol = new List<Tile> ();
        _neighbourContainers = new List<TileContainerBase> ();
        _moveInfo = new Queue<Move> ();
        // May return null; Start checks for that before it uses this reference.
        _conditionConfig = GameObjectUtil.FindObjectByType<ConditionConfig>();
        _configData = TileGameManager.Instance.configData;
        
        stateMachine = _transform.GetComponent<TileStateMachine>();
        _tLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.Tile);
        _collider = _transform.GetComponent<BoxCollider2D>();
        _tileSprite = _transform.GetComponentInChildren<tk2dSprite>();        
        // Assumes the tk2dSprite found under this object has a parent transform; SetSpriteZ and
        // GetSpriteRoot depend on that parent.
        _spriteRoot = _tileSprite.transform.parent;
        // Tile size in world units is the untrimmed sprite bounds times the sprite scale on each
        // axis; for example, 0.8 by 0.8 bounds at scale 1.25 gives 1 by 1.
        _tileSize = new Vector2(_tileSprite.GetCurrentSpriteDef().GetUntrimmedBounds().size.x * _tileSprite.scale.x, 
                                _tileSprite.GetCurrentSpriteDef().GetUntrimmedBounds().size.y * _tileSprite.scale.y);
                
        showScore = new ShowScore();
        _cLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.TileContainer);  
    }
    
    /// <summary>
    /// Waits until Start to fetch the animator and compute the element count, so these values do
    /// not exist while Awake runs.
    /// </summary>
    void Start()
    {
        // Spawner tiles set themselves up here; tiles of other types rely on a caller, such as
        // SpawnBlockerRoutine, to run InitTile.
        if (!isTileInitialized && tileType == TileTypeEnum.Spawner)
        {
            InitTile();
            isTileInitialized = true;
        }
        
        _animator = _tileSprite.GetComponent<Animator>();
        if (_conditionConfig != null) 
        {
            // The count is tileElementCount plus one, capped at 7, and any result below 4 becomes
            // 7. For example, a count of 3 gives 4, so new elements come from 1 to 3; 5 gives 6; 8
            // gives 9, capped to 7; and 2 gives 3, raised to 7. A ConditionConfig therefore always
            // leaves at least three candidate elements.
            int minValue = 7;
            int chaTypeCount = 0; //level's condition effect the number of TileElementType.
            chaTypeCount = _conditionConfig.tileElementCount + 1;
            
            if(chaTypeCount < 4)
            {
                chaTypeCount = minValue;
            }
            else 
            {
                chaTypeCount = minValue > chaTypeCount ? chaTypeCount : minValue;
            }
            
            _tileElementTypeCount = chaTypeCount;            
        }
    }

    public int GetElementTypeCount()
    {
        return _tileElementTypeCount;
    }

    #region GESTURE_CONTROL

    /// <summary>
    /// EasyTouch events are static, so every enabled tile gets every gesture; the handlers keep
    /// only gestures whose pickObject is this tile.
    /// </summary>
    private void SubscribeDragEvent()
    {        
        EasyTouch.On_DragStart += OnDragStart;
        EasyTouch.On_SimpleTap += OnUseItem;
    }  

    private void UnsubscribeDragEvent()
    {        
        EasyTouch.On_DragStart -= OnDragStart;
        EasyTouch.On_SimpleTap -= OnUseItem;
    }        
    
    /// <summary>
    /// A tap counts only if it picked this tile while the board is unlocked, the tile's state is
    /// stationary and neither switching nor moving, the tile is unblocked and the manager is not in
    /// its move state.
    /// </summary>
    private void OnUseItem(Gesture gesture)
    {        
        if (gesture.pickObject == selfObject 
            && !TileGameManager.Instance.moveLock
            && _currentTile.TestStationaryState()
            && _currentTile.stateMachine.currentState != _currentTile.switchState
            && _currentTile.stateMachine.currentState != _currentTile.moveState
            && !isBlocked            
            && !TileGameManager.Instance.inMoveState
            )
        {            
            UseItemFunction(gesture);
        }
    }    
    
    /// <summary>
    /// Applies the active booster to this tile. Each item state accepts its own set of tile types,
    /// and other types do nothing; in guided levels, a successful use tells the guide to wait for
    /// the match and go to the next step.
    /// </summary>
    private void UseItemFunction(Gesture gesture)
    {
        // In guided levels, a ray hit on the guide-mask layer cancels the use, so only the tiles
        // the guide allows react.
        if (ConditionConfig.Instance.hasColliderMask)
        {            
            RaycastHit2D hit = _rayCaster.CastRayForward(GuideManager.Instance().guideMask);
            
            if (hit.collider != null)
            {                   
                return;
            }
        }

        ItemStateDate tileStateData = new ItemStateDate();
        tileStateData.tileContainerBase = GetCurrentContainer();
        tileStateData.gesture = gesture;
        tileStateData.useInGame = true;

        // The hammer accepts the widest set of types; the horizontal stick excludes
        // SpecialHorizon, and the vertical stick excludes SpecialVertical.
        if (TileGameManager.Instance.gameStateEnum == GameStateEnum.UseHammerItem)
        {         
            if (tileType == TileTypeEnum.ColorStar || tileType == TileTypeEnum.SpiderWeb || tileType == TileTypeEnum.QuickSand
                || tileType == TileTypeEnum.MatchFive || tileType == TileTypeEnum.MatchT || tileType == TileTypeEnum.Normal
                || tileType == TileTypeEnum.SpecialHorizon || tileType == TileTypeEnum.SpecialVertical || tileType == TileTypeEnum.Super)
            {
                GameManager.Instance().ItemSystem.UseItem(ItemType.Hammer, tileStateData);

                if (ConditionConfig.Instance.hasColliderMask)
                {
                    GuideManager.Instance().WaitForMatchAndGoToNextStep();
                }
            }          
        }
        else if (TileGameManager.Instance.gameStateEnum == GameStateEnum.UseHorizontalMagicStickItem)
        {           
            if ( tileType == TileTypeEnum.Normal || tileType == TileTypeEnum.MatchT || tileType == TileTypeEnum.MatchFive 
                || tileType == TileTypeEnum.SpecialVertical)
            {
                GameManager.Instance().ItemSystem.UseItem(ItemType.HorizontalMagicStick, tileStateData);

                if (ConditionConfig.Instance.hasColliderMask)
                {
                    GuideManager.Instance().WaitForMatchAndGoToNextStep();
                }
            }
        }
        else if(TileGameManager.Instance.gameStateEnum == GameStateEnum.UseVerticalMagicStickItem)
        {            
            if (tileType == TileTypeEnum.Normal || tileType == TileTypeEnum.MatchT || tileType == TileTypeEnum.MatchFive 
                || tileType == TileTypeEnum.SpecialHorizon)
            {
                GameManager.Instance().ItemSystem.UseItem(ItemType.VerticalMagicStick, tileStateData);

                if (ConditionConfig.Instance.hasColliderMask)
                {
                    GuideManager.Instance().WaitForMatchAndGoToNextStep();
                }
            }
        }
        else if (TileGameManager.Instance.gameStateEnum == GameStateEnum.UseCrossMagicStickItem)
        {           
            if (tileType == TileTypeEnum.Normal || tileType == TileTypeEnum.SpecialHorizon || tileType == TileTypeEnum.SpecialVertical 
                || tileType == TileTypeEnum.MatchFive)
            {
                GameManager.Instance().ItemSystem.UseItem(ItemType.CrossMagicStick, tileStateData);

                if (ConditionConfig.Instance.hasColliderMask)
                {
                    GuideManager.Instance().WaitForMatchAndGoToNextStep();
                }
            }           
        }
        else if (TileGameManager.Instance.gameStateEnum == GameStateEnum.UseSwappingItem)
        {           
            // The swap item gathers two containers across two taps, and caged containers are
            // rejected. For example, the first tap adds container A and shows the selection
            // effect; the second tap adds B, so the count reaches 2 and the swap fires at once. A
            // third tap returns early until something empties the list.
            if ( !GetCurrentContainer().isCaged 
                && (tileType == TileTypeEnum.Normal || tileType == TileTypeEnum.DiscolourTile 
                || tileType == TileTypeEnum.MatchFive || tileType == TileTypeEnum.MatchT
                || tileType == TileTypeEnum.SpecialHorizon || tileType == TileTypeEnum.SpecialVertical
                || tileType == TileTypeEnum.Super || tileType == TileTypeEnum.TimeBomb || tileType == TileTypeEnum.TimeBonus))
            {
                if (TileGameManager.Instance.twoSwappingContainers.Count == 2)
                {
                    return;
                }

                // A container that HasHadTheContainerBase already reports is not added again, so
                // tapping A twice cannot fill both slots.
                if (TileGameManager.Instance.twoSwappingContainers.Count < 2 
                    && !TileGameManager.Instance.HasHadTheContainerBase(tileStateData.tileContainerBase))
                {
                    TileGameManager.Instance.twoSwappingContainers.Add(tileStateData.tileContainerBase);
                    SpawnChoseEffect();
                }

                if (TileGameManager.Instance.twoSwappingContainers.Count == 2)
                {
                    GameManager.Instance().ItemSystem.UseItem(ItemType.SwappingItem, tileStateData);
                    if (ConditionConfig.Instance.hasColliderMask)
                    {
                        GuideManager.Instance().WaitForMatchAndGoToNextStep();
                    }
                }
            }           
        }
    }

    /// <summary>
    /// Takes a selection marker from the pool; _effectObj keeps only the latest one. One frame
    /// later the marker moves to this tile's position with z lowered by 0.01, so it sits at a
    /// slightly different depth from the tile.
    /// </summary>
    public void SpawnChoseEffect()
    {
        Transform prefabTransform = AssetLibrary.Instance.GetChoseEffectPrefab();
        _effectObj = ObjectPoolManager.Spawn(prefabTransform, this.GetTransform().position, Quaternion.identity);
        ScheduledTaskManager.main.WaitForFrame(1).Then(() =>
        {            
            Vector3 _localPos = this.transform.position;
            _effectObj.transform.localPosition = new Vector3(_localPos.x, _localPos.y, _localPos.z - 0.01f);
        });
    }

    /// <summary>
    /// Same one-frame-delayed move as in SpawnChoseEffect, applied to a given object.
    /// </summary>
    private IEnumerator SpawnSpecialRoutineHorizon(GameObject par)
    {
        yield return null;
        Vector3 _localPos = this.transform.position;
        par.transform.localPosition = new Vector3(_localPos.x, _localPos.y, _localPos.z - 0.01f);
    }

    /// <summary>
    /// Starts a player move, or in an item state treats a quick drag as a tap. The guide check runs
    /// before the pickObject filter, so while a guide is active every tile casts this ray on every
    /// drag.
    /// </summary>
    public void OnDragStart(Gesture gesture)
    {
        if (ConditionConfig.Instance.hasColliderMask)
        {            
            RaycastHit2D hit = _rayCaster.CastRayForward(_guideMask);
            
            if (hit.collider != null)
            {                   
                return;
            }
        }
        
        // Stricter than the tap gate: drags are also refused while quicksand spreads, while tiles
        // slide or drop, or while the board is not still, so a move never starts mid-cascade.
        if (gesture.pickObject == selfObject 
            && !TileGameManager.Instance.moveLock 
            && !TileGameManager.Instance.quickSandInfecting
            && _currentTile.TestStationaryState()
            && _currentTile.stateMachine.currentState != _currentTile.switchState
            && _currentTile.stateMachine.currentState != _currentTile.moveState
            && !isBlocked
            && !TileGameManager.Instance.CheckTilesSliding()
            && TileGameManager.Instance.CheckIfTilesStill()
            && !TileGameManager.Instance.CheckTilsDropping()
            && !TileGameManager.Instance.inMoveState
            )
        {
            if (TileGameManager.Instance.gameStateEnum == GameStateEnum.None)
            {
                if (TileGameManager.Instance.gameJustStarted)
                {
                    TileGameManager.Instance.gameJustStarted = false;                    
                }
                
                TileContainerBase container = GetCurrentContainer();
                
                // Caged tiles cannot be dragged; the hint timer and combo count reset only when a
                // move really starts.
                if (!container.isCaged)
                {                   
                    TileGameManager.Instance.ResetHintCountDownTime();
                    TileGameManager.Instance.ResetComboCount();
                    TileStateData data = new TileStateData();
                    data.gesture = gesture;
                    GoMoveState(data);
                } 

                return;
            }
            else
            {
                ItemStateDate tileStateData = new ItemStateDate();
                tileStateData.tileContainerBase = GetCurrentContainer();
                tileStateData.gesture = gesture;
                tileStateData.useInGame = true;
                
                // A drag that began within 0.1 seconds of touch-down is handled as a tap on the
                // active item.
                if (gesture.actionTime <= 0.1f)
                {
                    UseItemFunction(gesture);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Spreads quicksand to one random neighbour and returns whether it found one. Neighbours are
    /// shuffled, and the first normal, uncaged, unwebbed container whose tile is filled, of a
    /// colour-bearing or special type, unblocked and not booked for convert or slide, gets a
    /// blocker spawned over it; the loop then stops, so each call infects at most one cell.
    /// </summary>
    public bool InfectNeighboursToQuickSand()
    {
        bool isTileAvailabel = false;

        CacheNeighbours();

        List<TileContainerBase> _neighbourContainersToUpdate = RandomizeListTool.RandomizeContainerList(_neighbourContainers);

        foreach(TileContainerBase _container in _neighbourContainersToUpdate)
        {
            if (!_container.isCaged 
                && !_container.isObstacle 
                && _container.containerType == TileContainerTypeEnum.Normal
                && !_container.isSpidered)
            {
                Tile _tile = _container.GetCurrentTile();
                if (_tile != null)
                {
                    if (_container.containerState == TileContainerStateEnum.Filled
                        &&(_tile.tileType == TileTypeEnum.Normal
                        || _tile.tileType == TileTypeEnum.MatchFive 
                        || _tile.tileType == TileTypeEnum.MatchT 
                        || _tile.tileType == TileTypeEnum.SpecialHorizon 
                        || _tile.tileType == TileTypeEnum.SpecialVertical
                        || _tile.tileType == TileTypeEnum.Super)
                        && _tile.isBlocked == false && !_tile.isBookedForConvert && !_tile.isBookedForSlide)
                    {
                        isTileAvailabel = true;                        
                        SoundManager.PlaySFX(SoundManager.LoadFromGroup("TheSpreadOfSand"));
                        _tile.SpawnQuickSand();
                        break;
                    }
                }                            
            }
        }

        return isTileAvailabel;
    }

    /// <summary>
    /// Refills _neighbourContainers with the existing neighbours in the order down, up, left,
    /// right; without a current container the list stays empty.
    /// </summary>
    private void CacheNeighbours()
    {
        _neighbourContainers.Clear();
        // Also refreshes the inherited _currentContainer field as a side effect.
        _currentContainer = GetCurrentContainer();
        if(_currentContainer)
        {
            if(_currentContainer.neighborDown != null)
            {
                _neighbourContainers.Add(_currentContainer.neighborDown);
            }
            if(_currentContainer.neighborUp != null)
            {
                _neighbourContainers.Add(_currentContainer.neighborUp);
            }
            if(_currentContainer.neighborLeft != null)
            {
                _neighbourContainers.Add(_currentContainer.neighborLeft);
            }
            if(_currentContainer.neighborRight != null)
            {
                _neighbourContainers.Add(_currentContainer.neighborRight);
            }
        }
    }

    /// <summary>
    /// Takes the tile off the manager's active list before returning it to the pool, so board scans
    /// never see a pooled object.
    /// </summary>
    public void UnspawnMe()
    {        
        if (TileGameManager.Instance.activeTiles.Contains(this))
        {
            TileGameManager.Instance.activeTiles.Remove(this);
        }
        
        ObjectPoolManager.Unspawn(_transform);
    }              

    /// <summary>
    /// Puts the sprite root's z on the configured blocker layer for quicksand and color-star tiles;
    /// every other type goes to z 0.
    /// </summary>
    public void SetSpriteZ()
    {
        TileConfigData configData = TileGameManager.Instance.configData;
        float z = 0f;
        switch(_tileType)
        {
            case TileTypeEnum.QuickSand:
                z = configData.blockerQuickSandLayer;
                break;
            case TileTypeEnum.ColorStar:
                z = configData.blockerColorStarLayer;
                break;
            default:                
                break;
        }

        _spriteRoot.transform.position = Vector3Helper.ModifyZ(_spriteRoot.transform.position, z);
    }

    /// <summary>
    /// Gives an unblocked tile a new random element that differs from its current one, redrawing
    /// until they differ. Normal tiles just take the element; striped and T specials also get new
    /// dressing and effects; MatchFive only refreshes its effect. Other types draw a value but
    /// change nothing.
    /// </summary>
    public void SwitchTileElementEnum()
    {
        if (!isBlocked)
        {
            // Random.Range on ints excludes the max, so with a count of 6 the result is 1 to 5.
            int randomValue = UnityEngine.Random.Range (1, _tileElementTypeCount);

            while ((int)tileElementType == randomValue)
            {
                randomValue = UnityEngine.Random.Range (1, _tileElementTypeCount);
            }
         
            TileElementEnum enumValue = (TileElementEnum)(randomValue);
            if (tileType == TileTypeEnum.Normal)
            {
                tileElementType = enumValue;
                SetEditorNormalTileItemType (tileElementType);
            }
            else if (tileType == TileTypeEnum.SpecialHorizon)
            {
                SetEditorElementType (enumValue);
                DressSpecialHorizontalEditor (enumValue);
                ChangeEffect (enumValue);
                SetEditorNormalTileItemType (tileElementType);
            }
            else if(tileType == TileTypeEnum.SpecialVertical)
            {
                SetEditorElementType (enumValue);
                DressSpecialVerticalEditor(enumValue);
                ChangeEffect (enumValue);
                SetEditorNormalTileItemType(tileElementType);
            }
            else if (tileType == TileTypeEnum.MatchT)
            {
                SetEditorElementType (enumValue);
                DressSpecialTEditor (enumValue);
                ChangeEffect (enumValue);
                SetEditorNormalTileItemType (tileElementType);
            }
            else if (tileType == TileTypeEnum.MatchFive)
            {
                ChangeEffect ();
            }
        }
    }   
    
    /// <summary>
    /// Reports whether moving this tile one cell in some direction would make a line of three.
    /// Tiles that cannot match, such as webs, items, quicksand, spawners and tiles in caged or
    /// obstacle containers, return false at once. The directions are tried up, right, down, left,
    /// and the first success ends the search, so tilePotentialMatch describes only that direction.
    /// </summary>
    public bool CheckPotentialMatch()
    {
        bool matchable = false;
        TileContainerBase tileContainer = GetCurrentContainer ();
        if(tileContainer == null)
            return matchable;
        
        if (tileType == TileTypeEnum.SpiderWeb || tileType == TileTypeEnum.Item 
            || tileType == TileTypeEnum.QuickSand || tileType == TileTypeEnum.Spawner || GetCurrentContainer().isCaged 
            || GetCurrentContainer().isObstacle || isBlocked || tileElementType == TileElementEnum.None)            
        {
            return matchable;
        }
        
        // Must run before the directional checks, because their rays start from the cast points it
        // refreshes.
        UpdatePotentialRayPosition ();
        
        if(CheckPotentialMatchUp ())
            matchable = true;
        else if(CheckPotentialMatchRight ())
            matchable = true;            
        else if(CheckPotentialMatchDown ())
            matchable = true;
        else if(CheckPotentialMatchLeft ())
            matchable = true;
        
        return matchable;
    }
    
    /// <summary>
    /// Checks the cell above: one ray continues upward, and two rays run left and right from the
    /// upper-side points. A neighbour with no tile, an obstacle, a cage or a non-normal type ends
    /// the check early, while a missing neighbour skips this guard.
    /// </summary>
    private bool CheckPotentialMatchUp()
    {
        bool hasFoundMatch = false;
        TileContainerBase neighbourUp = GetCurrentContainer ().neighborUp;       
        
        if (neighbourUp != null)
        {
            if (neighbourUp.GetCurrentTile() == null || neighbourUp.isObstacle || neighbourUp.containerType!= TileContainerTypeEnum.Normal 
                || neighbourUp.isCaged || tileElementType == TileElementEnum.None)
            {
                return hasFoundMatch;
            }
        }
        
        _tilePotentialMatch.Clear ();

        int count, count2;
        
        RaycastHit2D[] hitsUp =  _rayCaster.CastRayUpAll (_upCenterCastPoint, 5f, _cLayerMask);
        RaycastHit2D[] hitsLeft =  _rayCaster.CastRayLeftAll (_upLeftCastPoint, 5f, _cLayerMask);
        RaycastHit2D[] hitsRight =  _rayCaster.CastRayRightAll (_upRightCastPoint, 5f, _cLayerMask);

        // A run of at least 2 matching tiles, plus this tile, makes three in a line.
        count = CheckMatch(hitsUp);
        if (count >= 2)
        {
            hasFoundMatch = true;
            foreach(Tile tile in _tempMatch)
            {
                if (!_tilePotentialMatch.Contains(tile))
                {
                    _tilePotentialMatch.Add(tile);
                }
            }
        }
        
        // Left and right runs are added together, so one matching tile on each side also counts as
        // 2.
        count2 = CheckMatch (hitsLeft, hitsRight);
        if (count2 >= 2)
        {
            hasFoundMatch = true;
            foreach(Tile tile in _tempMatch)
            {
                if (!_tilePotentialMatch.Contains(tile))
                {
                    _tilePotentialMatch.Add(tile);
                }
            }
        }
        
        // This tile is the one that would move, so it joins the list whenever any run was found.
        if (hasFoundMatch && !_tilePotentialMatch.Contains(this))
        {
            _tilePotentialMatch.Add (this);
        }
        
        return hasFoundMatch;
    }
    
    /// <summary>
    /// Mirror of the upward check: one ray continues downward, and two rays run sideways from the
    /// lower-side points.
    /// </summary>
    private bool CheckPotentialMatchDown()
    {
        bool hasFoundMatch = false;
        TileContainerBase neighbourDown = GetCurrentContainer ().neighborDown;
        
        if (neighbourDown != null)
        {
            if (neighbourDown.GetCurrentTile() == null || neighbourDown.isObstacle || neighbourDown.containerType!= TileContainerTypeEnum.Normal 
                || neighbourDown.isCaged || tileElementType == TileElementEnum.None)
            {
                return hasFoundMatch;
            }
        }
        
        _tilePotentialMatch.Clear ();

        int count, count2;
        
        RaycastHit2D[] hitsDown =  _rayCaster.CastRayDownAll (_downCenterCastPoint, 5f, _cLayerMask);
        RaycastHit2D[] hitsLeft =  _rayCaster.CastRayLeftAll (_downLeftCastPoint, 5f, _cLayerMask);
        RaycastHit2D[] hitsRight =  _rayCaster.CastRayRightAll (_downRightCastPoint, 5f, _cLayerMask);
        
        count = CheckMatch(hitsDown);
        if (count >= 2)
        {
            hasFoundMatch = true;
            foreach(Tile tile in _tempMatch)
            {
                if (!_tilePotentialMatch.Contains(tile))
                {
                    _tilePotentialMatch.Add(tile);
                }
            }
        }
        
        count2 = CheckMatch (hitsLeft, hitsRight);
        if (count2 >= 2)
        {
            hasFoundMatch = true;
            foreach(Tile tile in _tempMatch)
            {
                if (!_tilePotentialMatch.Contains(tile))
                {
                    _tilePotentialMatch.Add(tile);
                }
            }
        }
        
        if (hasFoundMatch && !_tilePotentialMatch.Contains(this))
        {
            _tilePotentialMatch.Add (this);
        }
        
        return hasFoundMatch;
    }
    
    /// <summary>
    /// Horizontal version: one ray continues left, and the up and down rays start from the
    /// left-side points.
    /// </summary>
    private bool CheckPotentialMatchLeft()
    {
        bool hasFoundMatch = false;
        TileContainerBase neighbourLeft = GetCurrentContainer ().neighborLeft;
        
        if (neighbourLeft != null)
        {
            if (neighbourLeft.GetCurrentTile() == null || neighbourLeft.isObstacle || neighbourLeft.containerType!= TileContainerTypeEnum.Normal 
                || neighbourLeft.isCaged || tileElementType == TileElementEnum.None)
            {
                return hasFoundMatch;
            }
        }
        
        _tilePotentialMatch.Clear ();

        int count, count2;
        
        RaycastHit2D[] hitsLeft =  _rayCaster.CastRayLeftAll (_leftCenterCastPoint, 5f, _cLayerMask);
        RaycastHit2D[] hitsUp =  _rayCaster.CastRayUpAll (_upLeftCastPoint, 5f, _cLayerMask);
        RaycastHit2D[] hitsDown =  _rayCaster.CastRayDownAll (_downLeftCastPoint, 5f, _cLayerMask);
        
        count2 = CheckMatch(hitsLeft);
        if (count2 >= 2)
        {
            hasFoundMatch = true;
            foreach(Tile tile in _tempMatch)
            {
                if (!_tilePotentialMatch.Contains(tile))
                {
                    _tilePotentialMatch.Add(tile);
                }
            }
        }
        
        count = CheckMatch (hitsUp, hitsDown);
        if (count >= 2)
        {
            hasFoundMatch = true;
            foreach(Tile tile in _tempMatch)
            {
                if (!_tilePotentialMatch.Contains(tile))
                {
                    _tilePotentialMatch.Add(tile);
                }
            }
        }
        
        if (hasFoundMatch && !_tilePotentialMatch.Contains(this))
        {
            _tilePotentialMatch.Add (this);
        }
        
        return hasFoundMatch;
    }
    
    /// <summary>
    /// Horizontal version: one ray continues right, and the up and down rays start from the
    /// right-side points.
    /// </summary>
    private bool CheckPotentialMatchRight()
    {
        bool hasFoundMatch = false;       
        TileContainerBase neighbourRight = GetCurrentContainer ().neighborRight;
        
        if (neighbourRight != null)
        {
            if (neighbourRight.GetCurrentTile() == null || neighbourRight.isObstacle || neighbourRight.containerType!= TileContainerTypeEnum.Normal 
                || neighbourRight.isCaged || tileElementType == TileElementEnum.None)
            {
                return hasFoundMatch;
            }
        }
        
        _tilePotentialMatch.Clear ();

        int count, count2;
        
        RaycastHit2D[] hitsRight =  _rayCaster.CastRayRightAll (_rightCenterCastPoint, 5f, _cLayerMask);
        RaycastHit2D[] hitsUp =  _rayCaster.CastRayUpAll (_upRightCastPoint, 5f, _cLayerMask);
        RaycastHit2D[] hitsDown =  _rayCaster.CastRayDownAll (_downRightCastPoint, 5f, _cLayerMask);
        
        count2 = CheckMatch(hitsRight);
        if (count2 >= 2)
        {
            hasFoundMatch = true;
            foreach(Tile tile in _tempMatch)
            {
                if (!_tilePotentialMatch.Contains(tile))
                {
                    _tilePotentialMatch.Add(tile);
                }
            }
        }
        
        count = CheckMatch (hitsUp, hitsDown);

        if (count >= 2)
        {
            hasFoundMatch = true;
            foreach(Tile tile in _tempMatch)
            {
                if (!_tilePotentialMatch.Contains(tile))
                {
                    _tilePotentialMatch.Add(tile);
                }
            }
        }
        
        if (hasFoundMatch && !_tilePotentialMatch.Contains(this))
        {
            _tilePotentialMatch.Add (this);
        }
        
        return hasFoundMatch;
    }

    /// <summary>
    /// Counts consecutive tiles with this tile's element along the hits, in the order the caster
    /// returns them. The first empty, unfilled, blocked or different tile stops the count, and so
    /// does this tile being a web or having no element. A count under 2 is reset to 0 and
    /// _tempMatch is cleared. For example, Red, Red, Blue against a Red tile gives 2, while Red,
    /// Blue, Red gives 0.
    /// </summary>
    private int CheckMatch(RaycastHit2D[] hits)
    {
        int count = 0;
        
        _tempMatch.Clear ();
        if(hits != null && hits.Length > 0)
        {
            foreach (RaycastHit2D hit in hits)
            {
                // Every hit on the container layer must carry a TileContainerBase, or the next
                // line fails.
                TileContainerBase container = hit.collider.GetComponent<TileContainerBase> ();                
                Tile tile = container.GetCurrentTile ();

                if (tile == null || container.containerState == TileContainerStateEnum.Unfilled 
                    || tile.tileElementType != this._tileElementType || tile.isBlocked || tileType == TileTypeEnum.SpiderWeb
                    || tileElementType == TileElementEnum.None)
                {
                    break;
                }
                else
                {
                    count++;
                    _tempMatch.Add (tile);
                }
            }
        }
        
        if (count < 2)
        {
            count = 0;
            _tempMatch.Clear ();
        }
        
        return count;
    }
    
    /// <summary>
    /// Adds the matching runs of two opposite rays under the same stop rules. For example, 1 match
    /// on one side and 1 on the other gives 2, which is kept, while 1 and 0 gives 1, which becomes
    /// 0. Each run stops on its own, so a gap on one side does not cut the other.
    /// </summary>
    private int CheckMatch(RaycastHit2D[] hitsOne, RaycastHit2D[] hitsTwo)
    {
        int count = 0;
        _tempMatch.Clear ();
        
        if (hitsOne != null && hitsOne.Length > 0)
        {
            foreach (RaycastHit2D hit in hitsOne)
            {
                TileContainerBase container = hit.collider.GetComponent<TileContainerBase> ();
                Tile tile = container.GetCurrentTile ();
                if (tile == null || container.containerState == TileContainerStateEnum.Unfilled 
                    || tile.tileElementType != this._tileElementType || tileType == TileTypeEnum.SpiderWeb 
                    || tile.isBlocked || tileElementType == TileElementEnum.None)
                {
                    break;
                }
                else
                {
                    count++;
                    _tempMatch.Add(tile);                    
                }
            }
        }
        
        if (hitsTwo != null && hitsTwo.Length > 0)
        {
            foreach (RaycastHit2D hit in hitsTwo)
            {
                TileContainerBase container = hit.collider.GetComponent<TileContainerBase> ();                
                Tile tile = container.GetCurrentTile ();
                if (tile == null || container.containerState == TileContainerStateEnum.Unfilled 
                    || tile.tileElementType != this._tileElementType || tileType == TileTypeEnum.SpiderWeb
                    || tile.isBlocked || tileElementType == TileElementEnum.None)
                {
                    break;
                }
                else
                {
                    count++;
                    _tempMatch.Add(tile);                    
                }
            }
        }
        
        if(count < 2)
        {
            count = 0;
            _tempMatch.Clear ();
        }

        return count;            
    }
    
    /// <summary>
    /// Finds runs of three or more that start at this tile and go right or down, then breaks each
    /// run by re-rolling the first Normal tile after this one. The scores start at 1 for this tile,
    /// so a score above 2 means three in a row. It returns true when either run was found, even if
    /// no Normal tile could be re-rolled. Unlike CheckMatch, blocked tiles here do not stop a run.
    /// </summary>
    public bool CheckTileMatched()
    {
        bool tileMatched = false;
        bool tileMatchedHorizontal = false;
        bool tileMatchedVertical = false;

        int m_Score_horizontal = 1;
        int m_Score_vertical = 1;

        UpdateRayPosition ();        

        RaycastHit2D[] hits_right =  _rayCaster.CastRayRightAll (_rightRayCastPoint, 5f, _cLayerMask);

        if (hits_right != null && hits_right.Length > 0)
        {
            foreach (RaycastHit2D hit in hits_right)
            {
                TileContainerBase container = hit.collider.GetComponent<TileContainerBase> ();
                Tile tile = container.GetCurrentTile ();
                if (tile == null || container.containerState == TileContainerStateEnum.Unfilled || 
                    tile.tileElementType != _tileElementType || tileType == TileTypeEnum.SpiderWeb || tileElementType == TileElementEnum.None)
                {                    
                    break;
                }
                else
                {
                    m_Score_horizontal++;
                }
            }
        }
                
        RaycastHit2D[] hits_down =  _rayCaster.CastRayDownAll (_downRayCastPoint, 5f, _cLayerMask);

        if (hits_down != null && hits_down.Length > 0)
        {
            foreach (RaycastHit2D hit in hits_down)
            {
                TileContainerBase container = hit.collider.GetComponent<TileContainerBase> ();
                Tile tile = container.GetCurrentTile ();
                if (tile == null || container.containerState == TileContainerStateEnum.Unfilled || 
                    tile.tileElementType != this._tileElementType || tileType == TileTypeEnum.SpiderWeb || tileElementType == TileElementEnum.None)
                {
                    break;
                }                    
                else
                {
                    m_Score_vertical++;
                }
            }
        }

        if (m_Score_horizontal > 2)
        {
            tileMatchedHorizontal = true;            
        }

        if (tileMatchedHorizontal)
        {
            tileMatched = true;

            // Only the first score minus one hits belong to the run; for example, this Red
            // followed by Red, Red, Blue gives a score of 3, and indexes 0 and 1 are checked.
            for (int i = 0; i < m_Score_horizontal - 1; i++)
            {
                RaycastHit2D hit = hits_right[i];
                TileContainerBase container = hit.collider.GetComponent<TileContainerBase> ();
                Tile thisTile = container.GetCurrentTile ();
                if (thisTile._tileType == TileTypeEnum.Normal)
                {
                    SwitchNeighbourTileEnum(thisTile);
                    break;
                }
            }
        }

        if (m_Score_vertical > 2)
        {
            tileMatchedVertical = true;
        }

        if (tileMatchedVertical)
        {
            tileMatched = true;

            for (int i = 0; i < m_Score_vertical - 1; i++)
            {
                RaycastHit2D hit = hits_down[i];
                TileContainerBase container = hit.collider.GetComponent<TileContainerBase> ();
                Tile thisTile = container.GetCurrentTile ();
                if (thisTile._tileType == TileTypeEnum.Normal)
                {                    
                    SwitchNeighbourTileEnum(thisTile);
                    break;
                }
            }
        }

        return tileMatched;
    }
    
    /// <summary>
    /// Draws an element different from the target's current one, which in a run equals this tile's
    /// element, so the re-rolled tile can no longer extend the run. It uses this tile's element
    /// count and applies the change with the runtime setter, not the editor one.
    /// </summary>
    private void SwitchNeighbourTileEnum(Tile _tile)
    {    
        int randomValue = UnityEngine.Random.Range (1, _tileElementTypeCount);

        while((int)_tile.tileElementType == randomValue)
        {
            randomValue = UnityEngine.Random.Range (1, _tileElementTypeCount);
        }
            
        _tile.tileElementType = (TileElementEnum)(randomValue);
        _tile.SetNormalTileItemType (_tile.tileElementType);        
    }
    
    #region Double_Special_Match

    /// <summary>
    /// Chooses a combination strategy from doubleSpecialType, sends the combo notifications and
    /// hands the merge data to that strategy. Enemies get the combo notification only in battle
    /// levels.
    /// </summary>
    public void DoubleSpecialMerge(TileStateData data)
    {
        if (doubleSpecialType == DoubleSpecialEnum.StripeMatch)
        {
            _doubleSpecialMatch = new StripeMatch(this);
        }
        
        else if (doubleSpecialType == DoubleSpecialEnum.MixedCrossMatch)
        {
            _doubleSpecialMatch = new MixedCrossMatch(this);
        }
        
        else if (doubleSpecialType == DoubleSpecialEnum.ConvertSameColorToSpecialMatch)
        {
            _doubleSpecialMatch = new ConvertSameColorToSpecialMatch(this);
        }
        
        else if (doubleSpecialType == DoubleSpecialEnum.CombinationCrossMatch)
        {
            _doubleSpecialMatch = new CombinationCrossMatch(this);
        }
        
        else if (doubleSpecialType == DoubleSpecialEnum.DoubleTCrossMatch)
        {
            _doubleSpecialMatch = new DoubleTCrossMatch(this);
        }
        
        else if (doubleSpecialType == DoubleSpecialEnum.ClearScreenMatch)
        {
            _doubleSpecialMatch = new ClearScreenMatch(this);
        }
        
        if (_doubleSpecialMatch != null)
        {
            NotifyUtil.SendNotifyToHamster("Combo", 2);
            
            if (ConditionConfig.Instance.levelType == LevelEnum.Battle)
            {
                NotifyUtil.SendNotifyToEnemy("Combo", 2);
            }

            _doubleSpecialMatch.DoubleSpecialMerge(data);
        }
    }

    #endregion    
    
    /// <summary>
    /// Hides the tile by turning off its renderer; the collider stays active, and Mute controls
    /// that separately.
    /// </summary>
    public void Hide()
    {                
        if (_tileSprite)
        {
            _tileSprite.renderer.enabled = false;            
        }
    }
    
    /// <summary>
    /// Turning off the BoxCollider2D removes the tile from 2D physics queries, and that includes
    /// the raycasts the board scans use.
    /// </summary>
    public void Mute(bool toggle)
    {
        if (toggle)
        {
            _collider.enabled = false;
        }
        else
        {
            _collider.enabled = true;
        } 
    }
    
    public void Show()
    {
        _tileSprite.renderer.enabled = true;
    }        
    
    /// <summary>
    /// Falls back to a fresh child lookup when the cached root is missing.
    /// </summary>
    public Transform GetSpriteRoot()
    {        
        if (_spriteRoot != null)
        {
            return _spriteRoot;
        } 

        return GetComponentInChildren <tk2dSprite>().transform.parent;            
    }
    
    /// <summary>
    /// Casts up to 30 units above this tile and tells each normal, ceiling or spawner container to
    /// recompute its ground container. The first obstacle ends the walk, because cells above it no
    /// longer drop through this column; other container types are skipped without stopping it.
    /// </summary>
    public void UpdateContainersGroundUpwards()
    {
        RaycastHit2D[] hits = _rayCaster.CastRayUpAll(_upRayCastPoint, 30f, _cLayerMask);

        if(hits != null && hits.Length > 0)
        {
            foreach (RaycastHit2D hit in hits)
            {
                TileContainerBase container = hit.collider.GetComponent<TileContainerBase > ();
                
                if(container)
                {//update the ground container for tiles.
                    if(container.isObstacle)
                    {
                        break; // break when obstacle                        
                    }
                    else if(container.containerType == TileContainerTypeEnum.Normal || container.containerType == TileContainerTypeEnum.Ceiling || container.containerType == TileContainerTypeEnum.Spawner)
                    {
                        container.UpdateGroundContainer();
                    }
                }
                else
                {
                    Debug.LogError("couldn't find container when update upward container's ground.");    
                }
            }                                   
        }
    }

    public TileConfigData GetConfigData()
    {
        return _configData;
    }

    #region State_Machine_Delegate
    /// <summary>
    /// Each raiser checks for null first, since invoking an event with no subscribers throws a
    /// NullReferenceException.
    /// </summary>
    public void OnGroundContainerReached(TileBaseState inState)
    {
        if (OnGroundContainerReachedEvent != null){
            OnGroundContainerReachedEvent(inState);
        }
    }

    public void OnAnimationComplete()
    {
        if (OnAnimationCompleteEvent != null){
            OnAnimationCompleteEvent();
        }
    }    

    public void OnDelayContainerBelowEmpty(TileContainerBase container)
    {
        if (OnDelayContainerBelowDestroiedEvent != null)
        {
            OnDelayContainerBelowDestroiedEvent(container);
        }
    }

    public void OnContainerTileDestroy(TileContainerBase container)
    {
        if (OnContainerTileDestroyEvent != null)
        {
            OnContainerTileDestroyEvent(container);
        }
    }
    #endregion

    #region Tile_Converting

    /// <summary>
    /// Turns this tile into a five-match special unless it is already being destroyed. After a
    /// board match, ConvertFive handles the destroy notifications and any chain effect of the old
    /// special. After an item conversion, the tile just changes type and loses its item type and
    /// element, since MatchFive carries no colour.
    /// </summary>
    public void ConvertToFive()
    {
        if (!_currentTile.TestDestroyState())
        {
            TileContainerBase container = GetCurrentContainer();
            
            if (!convertedByItem)
            {                
                ConvertFive(container);
            }            
            else
            {
                convertedByItem = false; 
                
                PlayConvertAnimation();
                
                // SetNewlyConverted(10) keeps newlyConverted true for about ten LateUpdate calls.
                SetNewlyConverted (10);
                
                tileType = TileTypeEnum.MatchFive;
                _currentTile.Refresh();
                _itemType = ItemTypeEnum.None;
                _tileElementType = TileElementEnum.None;
            }
        }
    }
    
    /// <summary>
    /// Reports this tile as destroyed to its neighbours and container, and counts its item, all
    /// before tileType changes. It then branches on the old type: a Normal tile only converts,
    /// while a T or striped tile also counts its special and fires its own blast, with this tile as
    /// sourceTile. Any other old type leaves tileType unchanged.
    /// </summary>
    private void ConvertFive(TileContainerBase container)
    {
        OnNeighbourDestroied(this);
        container.OnTileDestroied(this);
        TileGameManager.Instance.IncreaseItemCount(itemType);
        PlayConvertAnimation ();
        newlyConverted = true;
        SetNewlyConverted (10);

        TileStateData data = new TileStateData ();
        data.sourceTile = this;
        switch(_tileType)
        {
        case TileTypeEnum.Normal:
            tileType = TileTypeEnum.MatchFive;
            _currentTile.Refresh();
            break;
        case TileTypeEnum.MatchT:
            tileType = TileTypeEnum.MatchFive;
            _currentTile.Refresh();
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchT);
            DestructT(data);
            break;
        case TileTypeEnum.SpecialHorizon:
            tileType = TileTypeEnum.MatchFive;
            _currentTile.Refresh();
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchSpecial);
            DestructHorizontal(data);
            break;
        case TileTypeEnum.SpecialVertical:
            tileType = TileTypeEnum.MatchFive;
            _currentTile.Refresh();
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchSpecial);
            DestructVertical(data);
            break;
        default:
            break;
        }
    }
    
    /// <summary>
    /// T-shape conversion; same two paths as ConvertToFive, and the item path also removes an
    /// attached UnspawnEffect child, if one exists.
    /// </summary>
    public void ConvertToT()
    {
        if (!_currentTile.TestDestroyState())
        {
            TileContainerBase container = GetCurrentContainer();                        

            if (!convertedByItem)
            {                
                ConvertT (container);                
            }            
            else
            {
                convertedByItem = false; 

                PlayConvertAnimation();
                
                SetNewlyConverted (10);

                UnspawnEffect unspawn = GetComponentInChildren<UnspawnEffect> ();
                if (unspawn != null)
                {
                    unspawn.Unspawn();
                }
                
                tileType = TileTypeEnum.MatchT;
                _currentTile.Refresh();
            }
        }
    }
    
    /// <summary>
    /// Same order as ConvertFive, with the new type MatchT; the UnspawnEffect child is removed
    /// before the old special's blast fires.
    /// </summary>
    private void ConvertT(TileContainerBase container)
    {
        OnNeighbourDestroied(this);
        container.OnTileDestroied(this);
        TileGameManager.Instance.IncreaseItemCount (itemType);
        PlayConvertAnimation ();
        newlyConverted = true;
        SetNewlyConverted (10);

        TileStateData data = new TileStateData ();
        data.sourceTile = this;

        UnspawnEffect unspawn = GetComponentInChildren<UnspawnEffect> ();
        if (unspawn != null)
        {
            unspawn.Unspawn();
        }

        switch(_tileType)
        {
        case TileTypeEnum.Normal:
            tileType = TileTypeEnum.MatchT;
            _currentTile.Refresh();
            break;
        case TileTypeEnum.MatchT:
            tileType = TileTypeEnum.MatchT;
            _currentTile.Refresh();
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchT);
            DestructT(data);
            break;
        case TileTypeEnum.SpecialHorizon:
            tileType = TileTypeEnum.MatchT;
            _currentTile.Refresh();
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchSpecial);
            DestructHorizontal(data);
            break;
        case TileTypeEnum.SpecialVertical:
            tileType = TileTypeEnum.MatchT;
            _currentTile.Refresh();
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchSpecial);
            DestructVertical(data);
            break;
        default:
            break;
        }
    }
    
    /// <summary>
    /// Horizontal-stripe conversion; same two paths and cleanup as ConvertToT.
    /// </summary>
    public void ConvertToSpecialHorizon()
    {
        if (!_currentTile.TestDestroyState())
        {
            TileContainerBase container = GetCurrentContainer();

            if (!convertedByItem)
            {
                ConvertHorizontial(container);
            }
            else
            {
                convertedByItem = false; 

                PlayConvertAnimation ();
                
                SetNewlyConverted (10);

                UnspawnEffect unspawn = GetComponentInChildren<UnspawnEffect> ();
                if (unspawn != null)
                {
                    unspawn.Unspawn();
                }
                
                tileType = TileTypeEnum.SpecialHorizon;
                _currentTile.Refresh();
            }
        }
    }
    
    /// <summary>
    /// Same order as ConvertT, with the new type SpecialHorizon.
    /// </summary>
    private void ConvertHorizontial(TileContainerBase container)
    {
        OnNeighbourDestroied(this);
        container.OnTileDestroied(this);
        TileGameManager.Instance.IncreaseItemCount(itemType);
        PlayConvertAnimation ();
        newlyConverted = true;
        SetNewlyConverted (10);

        TileStateData data = new TileStateData ();
        data.sourceTile = this;

        UnspawnEffect unspawn = GetComponentInChildren<UnspawnEffect> ();
        if (unspawn != null)
        {
            unspawn.Unspawn();
        }

        switch(_tileType)
        {
        case TileTypeEnum.Normal:
            tileType = TileTypeEnum.SpecialHorizon;
            _currentTile.Refresh();
            break;
        case TileTypeEnum.MatchT:
            tileType = TileTypeEnum.SpecialHorizon;
            _currentTile.Refresh();
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchT);
            DestructT(data);
            break;
        case TileTypeEnum.SpecialHorizon:
            tileType = TileTypeEnum.SpecialHorizon;
            _currentTile.Refresh();
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchSpecial);
            DestructHorizontal(data);
            break;
        case TileTypeEnum.SpecialVertical:
            tileType = TileTypeEnum.SpecialHorizon;
            _currentTile.Refresh();
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchSpecial);
            DestructVertical(data);
            break;
        default:
            break;
        }
    }
    
    /// <summary>
    /// Vertical-stripe conversion; same two paths and cleanup as ConvertToT.
    /// </summary>
    public void ConvertToSpecialVertical()
    {
        if (!_currentTile.TestDestroyState())
        {
            TileContainerBase container = GetCurrentContainer();
            
            if (!convertedByItem)
            {
                ConvertVertical (container);
            }
            else
            {
                convertedByItem = false; 

                PlayConvertAnimation ();
                
                SetNewlyConverted (10);

                UnspawnEffect unspawn = GetComponentInChildren<UnspawnEffect> ();
                if (unspawn != null)
                {
                    unspawn.Unspawn();
                }
                
                tileType = TileTypeEnum.SpecialVertical;
                _currentTile.Refresh();
            }
        }
    }
    
    /// <summary>
    /// Same order as ConvertT, with the new type SpecialVertical; here the item count goes up
    /// before Refresh.
    /// </summary>
    private void ConvertVertical(TileContainerBase container)
    {
        OnNeighbourDestroied(this);
        container.OnTileDestroied(this);
        TileGameManager.Instance.IncreaseItemCount(itemType);
        PlayConvertAnimation ();
        newlyConverted = true;
        SetNewlyConverted(10);

        TileStateData data = new TileStateData ();
        data.sourceTile = this;

        UnspawnEffect unspawn = GetComponentInChildren<UnspawnEffect> ();
        if (unspawn != null)
        {
            unspawn.Unspawn();
        }

        switch(_tileType)
        {
        case TileTypeEnum.Normal:            
            tileType = TileTypeEnum.SpecialVertical;
            _currentTile.Refresh();
            break;
        case TileTypeEnum.MatchT:
            tileType = TileTypeEnum.SpecialVertical;
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchT);
            _currentTile.Refresh();
            DestructT(data);
            break;
        case TileTypeEnum.SpecialHorizon:
            tileType = TileTypeEnum.SpecialVertical;
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchSpecial);
            _currentTile.Refresh();
            DestructHorizontal(data);
            break;
        case TileTypeEnum.SpecialVertical:
            tileType = TileTypeEnum.SpecialVertical;
            TileGameManager.Instance.IncreaseItemCount (ItemTypeEnum.MatchSpecial);
            _currentTile.Refresh();
            DestructVertical(data);
            break;
        default:
            break;
        }
    }
    
    /// <summary>
    /// Places a quicksand blocker at this tile's world position; this tile is then replaced and
    /// returned to the pool.
    /// </summary>
    public void SpawnQuickSand()
    {
        TileStateData data = new TileStateData();
        data.targetPosition = _transform.position;
        data.tileType = TileTypeEnum.QuickSand;
        SpawnBlocker(data);
    }
    
    /// <summary>
    /// The coroutine runs on this tile, not on the spawned blocker, so this tile must stay active
    /// until the routine returns it to the pool.
    /// </summary>
    public void SpawnBlocker(TileStateData data)
    {
        Vector3 _position = data.targetPosition;        
        Transform prefabTransform = AssetLibrary.Instance.GetTileBlocker();
        GameObject spawnedObject = ObjectPoolManager.Spawn (prefabTransform, _position, Quaternion.identity);
        StartCoroutine (SpawnBlockerRoutine(spawnedObject, data));
    }
    
    /// <summary>
    /// Sets up the new blocker, fades it in over half a second, then removes this tile. The
    /// blocker's alpha is set to 0 before the first yield, so it never shows at full opacity.
    /// </summary>
    IEnumerator SpawnBlockerRoutine(GameObject obj, TileStateData data)
    {
        float fadeTime = 0.5f;
        Tile t = obj.GetComponent<Tile>();        
        
        if (!t.initialized){
            t.InitTile();
        }
        
        t.tileSprite.color = new Color(t.tileSprite.color.r, t.tileSprite.color.g, t.tileSprite.color.b, 0f);

        yield return null;

        // Runs one frame after the spawn; the blocker is reset to an unblocked, colourless tile of
        // the requested type.
        t.isBlocked = false;
        t.tileElementType = TileElementEnum.None;        
        t.tileType = data.tileType;
        t.SetSpriteZ();
        // The blocker's collider turns on and this tile's turns off, so rays and picks reach the
        // blocker while both objects overlap.
        t.Mute(false);
        Mute(true);
        // A random 0–999 suffix tells pooled blockers apart by name, although two of them can
        // still get the same suffix.
        t.name = t.name + UnityEngine.Random.Range(0, 1000).ToString();
        t.GetTransform().parent = TileGameManager.Instance.tileGroupTransform;
        t.FadeInTile(fadeTime); 
        TileGameManager.Instance.AddQuickSand(t);
        
        // Waiting for the same fadeTime means this tile is removed once the blocker is fully
        // opaque.
        yield return new WaitForSeconds(fadeTime);
        this.UnspawnMe();
    }

    /// <summary>
    /// Starts a new countdown even if one is running, and rearms the one-time clear in LateUpdate.
    /// </summary>
    public void SetNewlyConverted( int frame )
    {
        newlyConverted = true;
        newlyConvertCountDown = frame; 
        newlyConvertSet = false;
    }
    
    /// <summary>
    /// Clears newlyConverted on the first LateUpdate where the countdown has reached 0; for
    /// example, with 10 frames the flag is cleared on the tenth call.
    /// </summary>
    void LateUpdate()
    {        
        if (newlyConvertCountDown > 0)
        {
            newlyConvertCountDown--;
        }
        
        if (!newlyConvertSet && newlyConvertCountDown <= 0)
        {
            newlyConverted = false;
            newlyConvertSet = true;
        }
    }
    
    #endregion
    
    public void FadeInTile( float factor )
    {
        StartCoroutine (FadeInTileRoutine(factor));
    }
    
    /// <summary>
    /// Raises alpha from 0 to 1 over factor seconds: each frame adds deltaTime divided by factor.
    /// For example, factor 0.5 at 60 fps adds about 0.033 per frame, so the fade takes about 30
    /// frames. Lerp clamps, so the last step sets exactly 1. quickSandInfecting stays true for the
    /// whole fade, and that holds back drags.
    /// </summary>
    IEnumerator FadeInTileRoutine( float factor )
    {
        TileGameManager.Instance.quickSandInfecting = true;
        
        float elapsedTime = 0;
        float alpha = 0;
        // The RGB values are read once at the start; only alpha changes during the fade.
        Color col = _tileSprite.color;
        
        while (elapsedTime < 1)
        {
            elapsedTime += Time.deltaTime / factor;
            alpha = Mathf.Lerp(0,1,elapsedTime);
            _tileSprite.color = new Color(col.r, col.g, col.b, alpha);
            yield return null;
        }
        
        TileGameManager.Instance.quickSandInfecting = false;
    }
    
    public void FadeOutTile( float factor )
    {
        StartCoroutine (FadeOutTileRoutine(factor));
    }
    
    /// <summary>
    /// Lowers alpha from 1 to 0 over factor seconds with the same stepping as the fade-in, then
    /// returns the tile to the pool.
    /// </summary>
    IEnumerator FadeOutTileRoutine( float factor )
    {        
        float elapsedTime = 0;
        float alpha = 1f;
        Color col = _tileSprite.color;
        
        while (elapsedTime < 1)
        {
            elapsedTime += Time.deltaTime / factor;
            alpha = Mathf.Lerp(1f,0,elapsedTime);
            _tileSprite.color = new Color(col.r, col.g, col.b, alpha);
            yield return null;
        }
        
        this.UnspawnMe();
    }    

    /// <summary>
    /// Restarts the landing clip only when another state is playing, so repeated calls during a
    /// drop do not snap it back to frame 0. It needs the animator fetched in Start.
    /// </summary>
    public void PlayDropVerticalAnimation()
    {
        if (_animator.GetCurrentAnimatorStateInfo(0).nameHash != _landAnimationHash)
        {
            _animator.Play (_landAnimationHash, 0, 0f);
        }
    }

    /// <summary>
    /// Same guard for the convert clip, so several conversions in one frame play it once.
    /// </summary>
    public void PlayConvertAnimation()
    {
        if (_animator.GetCurrentAnimatorStateInfo(0).nameHash != _convertHash)
        {
            _animator.Play (_convertHash, 0, 0f);
        }
    }
    
    /// <summary>
    /// Sets the animator's isHint flag; it does nothing without an animator or while the tile is
    /// being destroyed.
    /// </summary>
    public void ToggleHintAnimation(bool toggle)
    {        
        if(toggle)
        {
            if (_animator != null && !_currentTile.TestDestroyState())
            {
                _animator.SetBool ("isHint",true);
            }
        }
        else
        {
            if (_animator != null && !_currentTile.TestDestroyState())
            {
                _animator.SetBool ("isHint",false);
            }
        }
    }

    /// <summary>
    /// Removes the gesture handlers so a disabled tile ignores input; OnEnable subscribes again
    /// when it is enabled.
    /// </summary>
    void OnDisable()
    {       
        UnsubscribeDragEvent();
    }

    /// <summary>
    /// Handlers are normally gone by now because OnDisable ran first; removing an absent handler
    /// from a C# event has no effect, so this second removal is harmless.
    /// </summary>
    void OnDestroy()
    {       
        UnsubscribeDragEvent();
    }
}
