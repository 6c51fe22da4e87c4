/*
 * Drives one board tile: it holds the tile's flags and its type, element and item values, and
 * swaps the active behaviour component _currentTile when the type changes, so every GoXState call
 * reaches the component for the current type. Special tiles fire from here. Line and diagonal
 * beams queue containers from the current container's direction lists and destroy them one chain
 * step at a time through ScheduledTaskManager frame waits. Meanwhile the merge object's
 * containersToBeProcessed list marks containers still in flight. The colour clear queues matching
 * tiles and is stepped from Update. InitAwake must run first, since it builds the completion
 * predicates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Most public flags below are plain fields with no change handling; only the tileType,
/// tileElementType and itemType setters push their value into the active component.
/// </summary>
public class TileBehaviour : MonoBehaviour
{
	public TileStateMachine stateMachine;
	public MoveDirectionEnum moveDirection;
	public TileMatchResult matchResult;
	public int extraScore;
	public bool isCaged;
	public bool isBookedForSlide;
	/// <summary>
	/// Backing field of speciallyDestroied. ProcessDestroyByContainer sets it on a tile a beam
	/// destroys, unless that tile was newly spawned or newly converted or, for non-web tiles, is
	/// already in the current match.
	/// </summary>
	public bool _speciallyDestroied;
	public bool convertedByFive;
	public bool onSpot;
	public bool inItemReciever;
	/// <summary>
	/// True from the start of a line, diagonal or colour unspawn in this class until some frames
	/// after its completion predicate passes: 3 frames for line beams, 5 for diagonals and 20 for
	/// the colour clear.
	/// </summary>
	public bool destroying;
	public TileElementEnum previousElement;
	public bool markedToDrop;
	public bool isDestroiedByHammer;
	public bool verticalMatchChecked;
	public bool newlySpawned;
	public bool newlyConverted;
	public bool isBlocked;
	/// <summary>
	/// ProcessDestroyByContainer leaves a non-web tile alone while this is true.
	/// </summary>
	public bool _isBookedForMatch;
	public bool _convertedByItem;
	public DoubleSpecialEnum doubleSpecialType;
	public bool isEvaluating = false;
	public bool manuallyMerged;

	//Referance Types
	protected TileBase _currentTile;

	//Value Types
	protected Vector2 _tileSize;

    public bool speciallyDestroied
    {
        get { return _speciallyDestroied; }
        set { _speciallyDestroied = value; }
    }

    public bool convertedByItem
    {
        get { return _convertedByItem; }
        set { _convertedByItem = value; }
    }

    /// <summary>
    /// Same storage as _isBookedForMatch, so setting either name sets both.
    /// </summary>
    public bool isBookedForConvert
    {
        get { return _isBookedForMatch; }
        set { _isBookedForMatch = value; }
    }

    public TileBase currentTile
    {
        get { return _currentTile; }
    }

    public Vector2 tileSize
    {
        get { return _tileSize; }
    }

    [SerializeField]
    protected int _durability;
    public int durability
    {
        get { return _durability; }
        set { _durability = value; }
    }

    [SerializeField]
    protected TileTypeEnum _tileType = TileTypeEnum.Normal;
    public TileTypeEnum tileType
    {
        get { return _tileType; }
        set {
            // Only a real change triggers SetTileType, which re-selects _currentTile and may send
            // the tile to its stationary state; assigning the same type again does nothing.
            if (_tileType != value)
            {
                _tileType = value;
                SetTileType(_tileType);
            }
        }
    }

    [SerializeField]
    protected TileElementEnum _tileElementType;
    public TileElementEnum tileElementType
    {
        get { return _tileElementType; }
        set {
                // Unlike tileType, this setter always forwards, even for an unchanged value, and
                // it writes straight into _currentTile, which must already be set.
                _tileElementType = value;
                SetElementType(_tileElementType);
            }
    }

    [SerializeField]
    protected ItemTypeEnum _itemType;
    public ItemTypeEnum itemType
    {
        get { return _itemType; }
        set {
                // Forwards to _currentTile as itemTypeBase; SetItemTypeSimple is the field-only
                // alternative.
                _itemType = value;
                SetItemType(value);
            }
    }

    /// <summary>
    /// Candidate components for _currentTile, one per tile type family; Super and MatchFive share
    /// _tileFiveSpecial. SetTileRoutine reads the one matching the requested type, so the field for
    /// any type switched to must be assigned first.
    /// </summary>
    protected TileNormal _tileNormal;
    protected TileSpawner _tileSpawner;
	protected TileSpider _tileSpider;
    protected TileVerticalSpecial _tileVerticalSpecial;
    protected TileHorizontalSpecial _tileHorizontalSpecial;
	protected TileFiveSpecial _tileFiveSpecial;
	protected TileBlockerColorStar _tileBlockerColorStar;
	protected TileBlockerQuickSand _tileBlockerQuickSand;
    protected TileT _tileT;
    protected Transform _transform;
    protected TileItem _tileItem;
    protected TileBlockerDoubleObstacle _tileDoubleObstacle;
    protected TileDiscolourTile _tileDiscolourTile;
    protected TileTimeBonus _tileTimeBonus;
    protected TileTimeBomb _tileTimeBomb;

    /// <summary>
    /// Cached container under this tile. Each unspawn routine refreshes it by raycast at its start,
    /// and the Leftover helpers and colour-clear effects read it later, so it reflects the last
    /// refresh rather than a live position.
    /// </summary>
    protected TileContainerBase _currentContainer;
    protected RayCaster _rayCaster;
    public RayCaster rayCaster
    {
        get { return _rayCaster; }
    }

	/// <summary>
	/// Corner points half a tile out on both axes, filled by UpdateSlideRayPosition and used as
	/// diagonal ray origins by UnspawnTileL.
	/// </summary>
	protected Vector3 _leftDownRayCastPoint;
	protected Vector3 _rightDownRayCastPoint;
	protected Vector3 _leftUpRayCastPoint;
	protected Vector3 _rightUpRayCastPoint;
    /// <summary>
    /// Edge points just past each side of the tile, filled by UpdateRayPosition and used as
    /// straight ray origins by UnspawnTileL.
    /// </summary>
    protected Vector3 _rightRayCastPoint;
    protected Vector3 _leftRayCastPoint;
    protected Vector3 _upRayCastPoint;
    protected Vector3 _downRayCastPoint;
	/// <summary>
	/// Points two tiles out along each axis and one tile out along each diagonal, filled by
	/// UpdatePotentialRayPosition.
	/// </summary>
	protected Vector3 _upLeftCastPoint;
	protected Vector3 _upCenterCastPoint;
	protected Vector3 _upRightCastPoint;
	protected Vector3 _downLeftCastPoint;
	protected Vector3 _downCenterCastPoint;
	protected Vector3 _downRightCastPoint;
	protected Vector3 _leftCenterCastPoint;
	protected Vector3 _rightCenterCastPoint;

	/// <summary>
	/// _cLayerMask is passed to every container raycast in this class and must include the layer of
	/// the TileContainerBase colliders for GetCurrentContainer to find anything.
	/// </summary>
	protected int _cLayerMask;
	protected int _tLayerMask;

	/// <summary>
	/// One work queue per beam direction; each Unspawn call clears and refills its queues, and the
	/// matching KillTiles chain drains them one container per step.
	/// </summary>
	private Queue<TileContainerBase> _leftContainersToBeKilled = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _rightContainerToBeKilled = new Queue<TileContainerBase>();

    private Queue<TileContainerBase> _upwardsContainersToBeKilled = new Queue<TileContainerBase>();
    private Queue<TileContainerBase> _downwardsContainersToBeKilled = new Queue<TileContainerBase>();

    private Queue<TileContainerBase> _leftUpContainersToBeKilled = new Queue<TileContainerBase>();
    private Queue<TileContainerBase> _rightUpContainersToBeKilled = new Queue<TileContainerBase>();
    private Queue<TileContainerBase> _leftDownContainersToBeKilled = new Queue<TileContainerBase>();
    private Queue<TileContainerBase> _rightDownContainersToBeKilled = new Queue<TileContainerBase>();

    protected Task _unspawnFiveRoutine;
    protected Task _unspawnDramaticFiveRoutine;

    protected EffectLibrary effect;

    /// <summary>
    /// Must run before any unspawn routine: it caches the transform, binds the four WaitUntil
    /// predicate delegates and finds the raycaster. Without it the predicate fields stay null and
    /// GetCurrentContainer has no raycaster to cast through.
    /// </summary>
    protected virtual void InitAwake()
    {
		_transform = transform;

		// Binding the predicates once lets each unspawn pass the same delegate instance to
		// WaitUntil on every call.
		_unspawnHorizontalDoneDele = UnspawnHorizontalDoneInspector;
		_unspawnVerticleDoneDele = UnspawnVerticleDoneInspector;
		_unspawnXDoneDele = UnspawnXDoneInspector;
		_unspawnFiveDoneDele = UnspawnFiveDoneInspector;

		// Start with no match so matchResult has a defined type before any match is recorded.
		matchResult = new TileMatchResult();
		matchResult.matchType = TileMatchType.NoMatch;

		// Takes the first RayCaster on this object or its children; GetCurrentContainer and
		// UnspawnTileL cast through it.
		_rayCaster = _transform.GetComponentInChildren<RayCaster>();

		effect = EffectLibrary.GetInstance();

    }

	public Vector2 GetTileSize()
	{
		return _tileSize;
	}

	public Transform GetTransform()
	{
		return _transform;
	}

	public Vector3 GetPosition()
	{
		return _transform.position;
	}

	public TileContainerBase currentContainer{
		get{
			return _currentContainer;
		}
		set{
			_currentContainer = value;
		}
	}

	/// <summary>
	/// Casts forward through the tile's raycaster on _cLayerMask and returns the TileContainerBase
	/// on the hit collider. The result is null when nothing is hit or the collider has no such
	/// component. The unspawn routines use the result without a null check, so the tile must sit
	/// over a container when they run.
	/// </summary>
	public TileContainerBase GetCurrentContainer()
	{
		TileContainerBase result = null;

		RaycastHit2D hit = _rayCaster.CastRayForward(_cLayerMask);
		if (hit.collider) 
		{
			result = hit.collider.GetComponent<TileContainerBase>();
		}
		else
		{
			if(this.gameObject.activeSelf && _currentTile.TestDestroyState() == false)
			{
			}
      
		}
		return result;
    
	}

    public RayCaster GetRayCaster()
    {
        return _rayCaster;
    }

    /// <summary>
    /// Rebuilds the tile for a new type with its current element and isInit false, so the
    /// special-type branches also push the element and refresh the component.
    /// </summary>
    protected void SetTileType(TileTypeEnum tileType)
    {
        SetTile (tileType, _tileElementType, false);
    }

    public void SetElementType(TileElementEnum tileElementType)
    {
		_currentTile.tileElemntType = tileElementType;
    }

    protected void SetItemType(ItemTypeEnum itemType)
    {
        _currentTile.itemTypeBase = itemType;
    }

    //The only purpose of this function is to fix a bug when playing the game, the tile is not supposed to excute state but still do so.
    public void SetItemTypeSimple(ItemTypeEnum itemType)
    {
        // Writes only the field; _currentTile.itemTypeBase keeps its old value, unlike with the
        // itemType setter.
        _itemType = itemType;
    }

	public void SetTile(TileTypeEnum type,TileElementEnum elementType,bool isInit)
	{
        SetTileRoutine(type, elementType, isInit);
	}

	/// <summary>
	/// Pending spawn request. SetInitSpawn stores it, and the next Update applies it once through
	/// InitSpawn and clears isToInitSpawn; a second call before then replaces the first.
	/// </summary>
	private bool isToInitSpawn = false;
	private TileTypeEnum targetTileType;
	private TileElementEnum targetTileElementType;
	private ItemTypeEnum targetItemType;
	public void SetInitSpawn(TileTypeEnum tileTp, TileElementEnum tileEleTp, ItemTypeEnum itemTp = ItemTypeEnum.None)
	{
		this.isToInitSpawn = true;
		this.targetTileType = tileTp;
		this.targetTileElementType = tileEleTp;
		this.targetItemType = itemTp;
	}

	/// <summary>
	/// The type is set first so that, if it changed, _currentTile is switched before the item and
	/// element setters write into it. An item of None keeps the current item, but
	/// SetNormalTileItemType then overrides it for the six plain elements, and the tile always ends
	/// stationary.
	/// </summary>
	void InitSpawn()
	{
		this.tileType = this.targetTileType;
		if(this.targetItemType != ItemTypeEnum.None)
			this.itemType = this.targetItemType;
		this.tileElementType = this.targetTileElementType;
		SetNormalTileItemType (targetTileElementType);
		GoStationaryState ();
	}

	/// <summary>
	/// Points _currentTile at the component for the requested type and, for most types, copies the
	/// stored _tileElementType into it and refreshes it, then usually sends the tile stationary.
	/// For the special types isInit skips the refresh. A tile whose state machine is in the new
	/// component's drop state keeps dropping.
	/// </summary>
	private void SetTileRoutine(TileTypeEnum type,TileElementEnum elementType,bool isInit)
	{
		switch(type)
		{
		case TileTypeEnum.Normal:
			_currentTile = _tileNormal;
			_currentTile.tileElemntType = _tileElementType;
			_currentTile.Update();
			// Newly spawned tiles keep their current state here; InitSpawn sends them stationary
			// after all three values are set.
			if(!newlySpawned)
			{
				GoStationaryState ();
			}
			break;
		case TileTypeEnum.Spawner:
			_currentTile = _tileSpawner;
			_currentTile.tileElemntType = _tileElementType;
			_currentTile.Update();
			GoStationaryState ();
			break;
		case TileTypeEnum.SpiderWeb:
			_currentTile = _tileSpider;
			_currentTile.tileElemntType = _tileElementType;
			_currentTile.Update();
			// Only an active object is sent stationary; an inactive one just gets its component
			// and element.
			if(gameObject.activeSelf)
			{
				GoStationaryState ();
			}
			break;
		case TileTypeEnum.ColorStar:
			_currentTile = _tileBlockerColorStar;
			_currentTile.tileElemntType = _tileElementType;
			_currentTile.Update();
			GoStationaryState ();
			break;
		case TileTypeEnum.QuickSand:
			_currentTile = _tileBlockerQuickSand;
			_currentTile.tileElemntType = _tileElementType;
			_currentTile.Update();
			if(gameObject.activeSelf)
			{
				GoStationaryState ();
			}
			break;
		// Super keeps the stored element, while MatchFive below clears it to None outside init.
		case TileTypeEnum.Super:
			_currentTile = _tileFiveSpecial;
			if(!isInit)
			{				
				_currentTile.Update();
			}
			if(!newlySpawned)
				GoStationaryState ();
			break;
		case TileTypeEnum.MatchFive:
			_currentTile = _tileFiveSpecial;
			if(!isInit)
			{
				_tileElementType = TileElementEnum.None;
				_currentTile.Update();
			}
			// Comparing with the newly selected component's dropState keeps a falling tile in its
			// drop state instead of snapping it stationary.
			if(!newlySpawned && stateMachine.currentState != currentTile.dropState)
				GoStationaryState ();
			break;
		case TileTypeEnum.MatchT:
			_currentTile = _tileT;
			if(!isInit)
			{
				_currentTile.tileElemntType = _tileElementType;
				_currentTile.Update();
			}
			if(!newlySpawned && stateMachine.currentState != currentTile.dropState)
				GoStationaryState ();
			break;
		case TileTypeEnum.SpecialHorizon:
			_currentTile = _tileHorizontalSpecial;
			if(!isInit)
			{
				_currentTile.tileElemntType = _tileElementType;
				_currentTile.Update();
			}
			if(!newlySpawned && stateMachine.currentState != currentTile.dropState)
				GoStationaryState ();
			break;
		case TileTypeEnum.SpecialVertical:
			_currentTile = _tileVerticalSpecial;
			if(!isInit)
			{
				_currentTile.tileElemntType = _tileElementType;
				_currentTile.Update();
			}
			if(!newlySpawned && stateMachine.currentState != currentTile.dropState)
				GoStationaryState ();
			break;
		// Items get no element and no refresh; they go stationary only when not dropping.
		case TileTypeEnum.Item:
			_currentTile = _tileItem;
			if(stateMachine.currentState != currentTile.dropState)
				GoStationaryState ();
			break;
        // In these four types the component is refreshed before the element is copied in, the
        // reverse of the order used above.
        case TileTypeEnum.DoubleObstacle:
            _currentTile = _tileDoubleObstacle;
            _currentTile.Update();
            _currentTile.tileElemntType = _tileElementType;
            if (stateMachine.currentState != currentTile.dropState)
                GoStationaryState();
            break;
        case TileTypeEnum.DiscolourTile:
            _currentTile = _tileDiscolourTile;
            _currentTile.Update();
            _currentTile.tileElemntType = _tileElementType;
            if (stateMachine.currentState != currentTile.dropState)
                GoStationaryState();
            break;
        case TileTypeEnum.TimeBonus:
            _currentTile = _tileTimeBonus;
            _currentTile.Update();
            _currentTile.tileElemntType = _tileElementType;
            if (stateMachine.currentState != currentTile.dropState)
                GoStationaryState();
            break;
        case TileTypeEnum.TimeBomb:
            _currentTile = _tileTimeBomb;
            _currentTile.Update();
            _currentTile.tileElemntType = _tileElementType;
            if (stateMachine.currentState != currentTile.dropState)
                GoStationaryState();
            break;
        // An unhandled type only logs and leaves _currentTile unchanged.
        default:
			Debug.Log (type);
			Debug.LogError("Such tile doesn't exist!");
			break;
		}

	}

	//use potential ray point to update raycast point.
	protected void UpdatePotentialRayPosition()
	{
		// Example: tile size (1, 1) at position (3, 4) gives up-centre (3, 6), left-centre (1, 4),
		// up-left (2, 5) and down-right (4, 3).
		var upCenterCastOffsetVector = new Vector3(0, GetTileSize().y * 2, 0);
		_upCenterCastPoint = _transform.position + upCenterCastOffsetVector;

		var downCenterCastOffsetVector = new Vector3(0, GetTileSize().y * -2, 0);
		_downCenterCastPoint = _transform.position + downCenterCastOffsetVector;

		var leftCenterCastOffsetVector = new Vector3(GetTileSize().x * -2, 0, 0);
		_leftCenterCastPoint = _transform.position + leftCenterCastOffsetVector;

		var rightCenterCastOffsetVector = new Vector3(GetTileSize().x * 2, 0, 0);
		_rightCenterCastPoint = _transform.position + rightCenterCastOffsetVector;


		var upLeftOffsetVector = new Vector3(GetTileSize().x * -1, GetTileSize().y, 0);
		_upLeftCastPoint = _transform.position + upLeftOffsetVector;

		var upRightOffsetVector = new Vector3(GetTileSize().x * 1, GetTileSize().y, 0);
		_upRightCastPoint = _transform.position + upRightOffsetVector;

		var downLeftOffsetVector = new Vector3(GetTileSize().x * -1, GetTileSize().y * -1, 0);
		_downLeftCastPoint = _transform.position + downLeftOffsetVector;

		var downRightOffsetVector = new Vector3(GetTileSize().x * 1, GetTileSize().y * -1, 0);
		_downRightCastPoint = _transform.position + downRightOffsetVector;

	

	}

	//update every lateupdate, raycast origin changes on swipe.
	public void UpdateRayPosition()
	{
        // Each point sits 0.2 past the tile's edge. Example: size (1, 1) at (0, 0) gives right
        // (0.7, 0), left (-0.7, 0), up (0, 0.7) and down (0, -0.7).
        var rightOffsetVector = new Vector3(GetTileSize().x * 0.5f + 0.2f, 0, 0);
        _rightRayCastPoint = _transform.position + rightOffsetVector;

		var leftOffsetVector = new Vector3(-GetTileSize().x * 0.5f - 0.2f, 0, 0);
        _leftRayCastPoint = _transform.position + leftOffsetVector;

        var upOffsetVector = new Vector3(0, GetTileSize().y * 0.5f + 0.2f, 0);
        _upRayCastPoint = _transform.position + upOffsetVector;

		var downOffsetVector = new Vector3(0, -GetTileSize().y * 0.5f - 0.2f, 0);
        _downRayCastPoint = _transform.position + downOffsetVector;
    }

    protected void UpdateSlideRayPosition()
    {
        // Corners of the tile: size (1, 1) at (0, 0) gives left-down (-0.5, -0.5) and right-up
        // (0.5, 0.5).
        var leftDownOffsetVector = new Vector3(-GetTileSize().x * 0.5f, -GetTileSize().y * 0.5f, 0);
        _leftDownRayCastPoint = _transform.position + leftDownOffsetVector;

        var rightDownOffsetVector = new Vector3(GetTileSize().x * 0.5f, -GetTileSize().y * 0.5f, 0);
        _rightDownRayCastPoint = _transform.position + rightDownOffsetVector;

        var leftUpOffsetVector = new Vector3(-GetTileSize().x * 0.5f, GetTileSize().y * 0.5f, 0);
        _leftUpRayCastPoint = _transform.position + leftUpOffsetVector;

        var rightUpOffsetVector = new Vector3(GetTileSize().x * 0.5f, GetTileSize().y * 0.5f, 0);
        _rightUpRayCastPoint = _transform.position + rightUpOffsetVector;
    }

    /// <summary>
    /// Horizontal line clear. It marks the tile destroying, raises the manager's destroyingCount
    /// and queues each Normal-type container left and right of the current container. Each queued
    /// container is registered in containersToBeProcessed and has its column flagged changed. It
    /// then starts both chains and waits until both report done; three frames later it clears
    /// destroying and lowers the count.
    /// </summary>
    public void UnspawnHorizontal(object d)
    {
        destroying = true;
		TileGameManager.Instance.destroyingCount++;
        // d must be a TileStateData: another type casts to null and setting score then throws. The
        // same object is shared by both chains.
        _unspawnData = d as TileStateData;
        _unspawnData.score = ConfigContext.Instance.configFiles.scorePoint.destroySpecial;
        _currentContainer = GetCurrentContainer();

        _leftContainersToBeKilled.Clear();
        for(int i = 0; i < _currentContainer.leftContainers.Count; i ++)
        {
			// Only Normal-type containers are queued; others are passed over but stay in the
			// direction list, which the Leftover helper still walks.
			if(_currentContainer.leftContainers[i].containerType != TileContainerTypeEnum.Normal)
				continue;

			// A container listed twice is queued once.
			if(_leftContainersToBeKilled.Contains(_currentContainer.leftContainers[i]))
				continue;

            _leftContainersToBeKilled.Enqueue(_currentContainer.leftContainers[i]);
			AddContainterToProcessList(_currentContainer.leftContainers[i]);
			_currentContainer.leftContainers[i].groundContainer.column.changed = true;
        }

        _rightContainerToBeKilled.Clear();
        for(int i = 0; i < _currentContainer.rightContainers.Count; i ++)
        {
			if(_currentContainer.rightContainers[i].containerType != TileContainerTypeEnum.Normal)
				continue;

			if(_rightContainerToBeKilled.Contains(_currentContainer.rightContainers[i]))
				continue;

            _rightContainerToBeKilled.Enqueue(_currentContainer.rightContainers[i]);
			AddContainterToProcessList(_currentContainer.rightContainers[i]);
			_currentContainer.rightContainers[i].groundContainer.column.changed = true;
        }

		effect.PlaySpecialParticleH (_currentContainer.GetPosition ());

		// The flags are reset before the chains start because a chain with nothing to wait on sets
		// its flag during this very call.
		_leftDone = false;
		_rightDone = false;

		KillTilesRight();
		KillTilesLeft();

		// Polls both done flags each frame through UnspawnHorizontalDoneInspector; the count is
		// lowered only three frames after both are set.
		ScheduledTaskManager.main.WaitUntil(_unspawnHorizontalDoneDele).Then(delegate
		{
			ScheduledTaskManager.main.WaitForFrame(3).Then(delegate
			{
				destroying = false;
				TileGameManager.Instance.destroyingCount--;
			});
		});
    }

	/// <summary>
	/// Set by KillTilesLeft and KillTilesRight when their chain ends, whether the queue emptied or
	/// a spider web stopped the beam.
	/// </summary>
	private bool _leftDone;
	private bool _rightDone;

	private UntilTaskPredicate _unspawnHorizontalDoneDele;

	/// <summary>
	/// True only once both horizontal chains have set their done flag.
	/// </summary>
	private bool UnspawnHorizontalDoneInspector(float elapse)
	{
		if(!_leftDone || !_rightDone)
		{
			return false;
		}

		return true;
	}

   

    /// <summary>
    /// One step of the leftward chain. Empty containers, items, and tiles already destroying or
    /// sliding are unregistered, and the next container is taken at once in the same frame.
    /// Otherwise ProcessDestroyByContainer acts: true waits two frames, unregisters and continues;
    /// false empties the queue, unregisters the whole left list and ends the chain. Example: left
    /// list [A tile, B spider web, C tile] destroys A, two frames later B, and never reaches C.
    /// </summary>
    private void KillTilesLeft()
    {
        if (_leftContainersToBeKilled.Count > 0)
        {
            TileContainerBase container = _leftContainersToBeKilled.Dequeue();
            Tile tile = container.GetCurrentTile();
            if (tile == null)
            {
                List<Blocker> blockers = container.GetCurrentBlockers();
                // A container with neither tile nor blockers has nothing to hit, so the chain
                // moves on without a frame wait; a run of such containers recurses once per
                // container.
                if (blockers == null || blockers.Count <= 0)
                {
					RemoveContainerFromProcessList(container);
                    KillTilesLeft();
                }
                else
                {
                    // Here ProcessDestroyByContainer destroys at most one blocker and returns true
                    // even when none is a cage, stone or ice, so the chain continues after the
                    // wait.
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        // The container stays registered in containersToBeProcessed until the
                        // two-frame wait ends.
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesLeft();
                        });
                    }
                    else
                    {
                        _leftContainersToBeKilled.Clear();
                        KillTilesLeftLeftover();
                        _leftDone = true;
                    }

                }
            }
            else
            {
                // Items, tiles already destroying and tiles mid-slide are passed over without
                // being hit.
                if (tile.tileType != TileTypeEnum.Item
                    && tile.currentTile.TestDestroyState() == false
                    && tile.currentTile.TestSlideState() == false)
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesLeft();
                        });
                    }
                    else
                    {
                        // False means an unblocked spider web took the hit: the rest of the queue
                        // is dropped and the Leftover helper unregisters every container in the
                        // left list, queued or not.
                        _leftContainersToBeKilled.Clear();
                        KillTilesLeftLeftover();
                        _leftDone = true;
                    }
                }
                else
                {
					RemoveContainerFromProcessList(container);
                    KillTilesLeft();
                }
            }



        }
        else
        {
            // An empty queue ends the chain, which is also how a chain with no containers finishes
            // immediately.
            _leftDone = true;
        }
    }

    /// <summary>
    /// Rightward counterpart of KillTilesLeft with the same step rules, draining
    /// _rightContainerToBeKilled and setting _rightDone.
    /// </summary>
    private void KillTilesRight()
    {
        if (_rightContainerToBeKilled.Count > 0)
        {
            TileContainerBase container = _rightContainerToBeKilled.Dequeue();
            Tile tile = container.GetCurrentTile();
            if (tile == null)
            {
                List<Blocker> blockers = container.GetCurrentBlockers();
                if (blockers == null || blockers.Count <= 0)
                {
					RemoveContainerFromProcessList(container);
                    KillTilesRight();
                }
                else
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesRight();
                        });
                    }
                    else
                    {
                        _rightContainerToBeKilled.Clear();
                        KillTilesRightLeftover();
                        _rightDone = true;
                    }

                }
            }
            else
            {
                if (tile.tileType != TileTypeEnum.Item 
                    && tile.currentTile.TestDestroyState() == false 
                    && tile.currentTile.TestSlideState() == false)
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesRight();
                        });
                    }
                    else
                    {
                        _rightContainerToBeKilled.Clear();
                        KillTilesRightLeftover();
                        _rightDone = true;
                    }
                }
                else
                {
                    RemoveContainerFromProcessList(container);
                    KillTilesRight();
                }
            }



        }
        else
        {
            _rightDone = true;
        }
    }

    /// <summary>
    /// Vertical line clear with the same flow as UnspawnHorizontal over the upward and downward
    /// arrays; it leaves the manager's destroyingCount untouched and clears destroying three frames
    /// after both chains end.
    /// </summary>
    public void UnspawnVertical(object d)
    {
        destroying = true;
        _unspawnData = d as TileStateData;
        _unspawnData.score = ConfigContext.Instance.configFiles.scorePoint.destroySpecial;
        _currentContainer = GetCurrentContainer();
        _upwardsContainersToBeKilled.Clear();
        for (int i = 0; i < _currentContainer.upwardContainers.Length; i++)
        {
			if(_currentContainer.upwardContainers[i].containerType != TileContainerTypeEnum.Normal)
				continue;

			if(_upwardsContainersToBeKilled.Contains(_currentContainer.upwardContainers[i]))
				continue;

			AddContainterToProcessList(_currentContainer.upwardContainers[i]);
			_upwardsContainersToBeKilled.Enqueue(_currentContainer.upwardContainers[i]);
			_currentContainer.upwardContainers[i].groundContainer.column.changed = true;
        }

        _downwardsContainersToBeKilled.Clear();
        for (int i = 0; i < _currentContainer.downwardContainers.Length; i++)
        {
			if(_currentContainer.downwardContainers[i].containerType != TileContainerTypeEnum.Normal)
				continue;

			if(_downwardsContainersToBeKilled.Contains(_currentContainer.downwardContainers[i]))
				continue;

			AddContainterToProcessList(_currentContainer.downwardContainers[i]);
			_downwardsContainersToBeKilled.Enqueue(_currentContainer.downwardContainers[i]);
            _currentContainer.downwardContainers[i].groundContainer.column.changed = true;
        }

		effect.PlaySpecialParticleV (_currentContainer.GetPosition ());

		_upDone = false;
		_downDone = false;

		KillTilesUp();
		KillTilesDown();

		ScheduledTaskManager.main.WaitUntil(_unspawnVerticleDoneDele).Then(delegate
		{
			ScheduledTaskManager.main.WaitForFrame(3).Then(delegate
			{
				destroying = false;
			});
		});
    }

    /// <summary>
    /// Upward counterpart of KillTilesLeft; it sets _upDone when its queue empties or a spider web
    /// stops the beam.
    /// </summary>
    private void KillTilesUp()
    {
        if (_upwardsContainersToBeKilled.Count > 0)
        {
            TileContainerBase container = _upwardsContainersToBeKilled.Dequeue();
            Tile tile = container.GetCurrentTile();
            if (tile == null)
            {
                List<Blocker> blockers = container.GetCurrentBlockers();
                if (blockers == null || blockers.Count <= 0)
                {
					RemoveContainerFromProcessList(container);
                    KillTilesUp();
                }
                else
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesUp();
                        });
                    }
                    else
                    {
                        _upwardsContainersToBeKilled.Clear();
                        KillTilesUpLeftover();
                        _upDone = true;
                    }

                }
            }
            else
            {
                if (tile.tileType != TileTypeEnum.Item
                    && tile.currentTile.TestDestroyState() == false
                    && tile.currentTile.TestSlideState() == false)
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesUp();
                        });
                    }
                    else
                    {
                        _upwardsContainersToBeKilled.Clear();
                        KillTilesUpLeftover();
                        _upDone = true;
                    }
                }
                else
                {
                    RemoveContainerFromProcessList(container);
                    KillTilesUp();
                }
            }
        }
        else
        {
            _upDone = true;
        }
    }

    /// <summary>
    /// Downward counterpart of KillTilesLeft; it sets _downDone.
    /// </summary>
    private void KillTilesDown()
    {
        if (_downwardsContainersToBeKilled.Count > 0)
        {
            TileContainerBase container = _downwardsContainersToBeKilled.Dequeue();
            Tile tile = container.GetCurrentTile();
            if (tile == null)
            {
                List<Blocker> blockers = container.GetCurrentBlockers();
                if (blockers == null || blockers.Count <= 0)
                {
					RemoveContainerFromProcessList(container);
                    KillTilesDown();
                }
                else
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesDown();
                        });
                    }
                    else
                    {
                        _downwardsContainersToBeKilled.Clear();
                        KillTilesDownLeftover();
                        _downDone = true;
                    }

                }
            }
            else
            {

                if (tile.tileType != TileTypeEnum.Item 
                    && tile.currentTile.TestDestroyState() == false
                    && tile.currentTile.TestSlideState() == false)
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesDown();

                        });
                    }
                    else
                    {
                        _downwardsContainersToBeKilled.Clear();
                        KillTilesDownLeftover();
                        _downDone = true;
                    }
                }
                else
                {
                    RemoveContainerFromProcessList(container);
                    KillTilesDown();
                }
            }

        }
        else
        {
            _downDone = true;
        }
    }

	/// <summary>
	/// Done flags for the two vertical chains, polled by UnspawnVerticleDoneInspector.
	/// </summary>
	private bool _upDone;
	private bool _downDone;

	private UntilTaskPredicate _unspawnVerticleDoneDele;

	private bool UnspawnVerticleDoneInspector(float elapse)
	{
		if(!_upDone || !_downDone)
		{
			return false;
		}

		return true;
	}

    /// <summary>
    /// Diagonal clear along all four diagonals, scored with destroyT. A tile flagged
    /// convertedByFive reaches only the first two containers of each diagonal; otherwise the whole
    /// list is queued. The four chains run together, and destroying clears five frames after all
    /// four report done.
    /// </summary>
    public void UnspawnX(object d)
    {
		destroying = true;
        _unspawnData = d as TileStateData;
        _unspawnData.score = ConfigContext.Instance.configFiles.scorePoint.destroyT;
        _currentContainer = GetCurrentContainer();

        if (convertedByFive)
        {
            _leftUpContainersToBeKilled.Clear();
            for (int i = 0; i < _currentContainer.leftUpContainers.Count; i++)
            {
				// Breaking at i > 1 keeps indices 0 and 1 only: a diagonal of five containers adds
				// at most two, and fewer when those two are not Normal or repeat.
				if(i > 1)
					break;
				
				if(_currentContainer.leftUpContainers[i].containerType != TileContainerTypeEnum.Normal)
					continue;

				if(_leftUpContainersToBeKilled.Contains(_currentContainer.leftUpContainers[i]))
					continue;

                _leftUpContainersToBeKilled.Enqueue(_currentContainer.leftUpContainers[i]);
				AddContainterToProcessList(_currentContainer.leftUpContainers[i]);
                _currentContainer.leftUpContainers[i].groundContainer.column.changed = true;
            }

            _rightUpContainersToBeKilled.Clear();
            for (int i = 0; i < _currentContainer.rightUpContainers.Count; i++)
            {
				if(i > 1)
					break;
				
				if(_currentContainer.rightUpContainers[i].containerType != TileContainerTypeEnum.Normal)
					continue;

				if(_rightUpContainersToBeKilled.Contains(_currentContainer.rightUpContainers[i]))
					continue;

                _rightUpContainersToBeKilled.Enqueue(_currentContainer.rightUpContainers[i]);
				AddContainterToProcessList(_currentContainer.rightUpContainers[i]);
                _currentContainer.rightUpContainers[i].groundContainer.column.changed = true;
            }

            _leftDownContainersToBeKilled.Clear();
            for (int i = 0; i < _currentContainer.leftDownContainers.Count; i++)
            {
				if(i > 1)
					break;
				
				if(_currentContainer.leftDownContainers[i].containerType != TileContainerTypeEnum.Normal)
					continue;

				if(_leftDownContainersToBeKilled.Contains(_currentContainer.leftDownContainers[i]))
					continue;

                _leftDownContainersToBeKilled.Enqueue(_currentContainer.leftDownContainers[i]);
				AddContainterToProcessList(_currentContainer.leftDownContainers[i]);
                currentContainer.leftDownContainers[i].groundContainer.column.changed = true;
            }

            _rightDownContainersToBeKilled.Clear();
            for (int i = 0; i < _currentContainer.rightDownContainers.Count; i++)
            {
				if(i > 1)
					break;
				
				if(_currentContainer.rightDownContainers[i].containerType != TileContainerTypeEnum.Normal)
					continue;

				if(_rightDownContainersToBeKilled.Contains(_currentContainer.rightDownContainers[i]))
					continue;

                _rightDownContainersToBeKilled.Enqueue(_currentContainer.rightDownContainers[i]);
				AddContainterToProcessList(_currentContainer.rightDownContainers[i]);
                _currentContainer.rightDownContainers[i].groundContainer.column.changed = true;
            }
        }
        else
        {
            _leftUpContainersToBeKilled.Clear();
            for (int i = 0; i < _currentContainer.leftUpContainers.Count; i++)
            {
				if(_currentContainer.leftUpContainers[i].containerType != TileContainerTypeEnum.Normal)
					continue;

				if(_leftUpContainersToBeKilled.Contains(_currentContainer.leftUpContainers[i]))
					continue;

                _leftUpContainersToBeKilled.Enqueue(_currentContainer.leftUpContainers[i]);
				AddContainterToProcessList(_currentContainer.leftUpContainers[i]);
                _currentContainer.leftUpContainers[i].groundContainer.column.changed = true;
            }

            _rightUpContainersToBeKilled.Clear();
            for (int i = 0; i < _currentContainer.rightUpContainers.Count; i++)
            {
				if(_currentContainer.rightUpContainers[i].containerType != TileContainerTypeEnum.Normal)
					continue;

				if(_rightUpContainersToBeKilled.Contains(_currentContainer.rightUpContainers[i]))
					continue;

				_rightUpContainersToBeKilled.Enqueue(_currentContainer.rightUpContainers[i]);
				AddContainterToProcessList(_currentContainer.rightUpContainers[i]);
                _currentContainer.rightUpContainers[i].groundContainer.column.changed = true;
            }

            _leftDownContainersToBeKilled.Clear();
            for (int i = 0; i < _currentContainer.leftDownContainers.Count; i++)
            {
				if(_currentContainer.leftDownContainers[i].containerType != TileContainerTypeEnum.Normal)
					continue;

				if(_leftDownContainersToBeKilled.Contains(_currentContainer.leftDownContainers[i]))
					continue;

                _leftDownContainersToBeKilled.Enqueue(_currentContainer.leftDownContainers[i]);
				AddContainterToProcessList(_currentContainer.leftDownContainers[i]);
                currentContainer.leftDownContainers[i].groundContainer.column.changed = true;
            }

            _rightDownContainersToBeKilled.Clear();
            for (int i = 0; i < _currentContainer.rightDownContainers.Count; i++)
            {
				if(_currentContainer.rightDownContainers[i].containerType != TileContainerTypeEnum.Normal)
					continue;

				if(_rightDownContainersToBeKilled.Contains(_currentContainer.rightDownContainers[i]))
					continue;

				_rightDownContainersToBeKilled.Enqueue(_currentContainer.rightDownContainers[i]);
				AddContainterToProcessList(_currentContainer.rightDownContainers[i]);
                _currentContainer.rightDownContainers[i].groundContainer.column.changed = true;
            }
        }

		effect.PlaySpecialT (_currentContainer.GetPosition ());

		// All four flags are reset before any chain starts, since an empty chain sets its flag
		// during its first call.
		_LeftUpDone = false;
		_RightUpDone = false;
		_LeftDownDone = false;
		_RightDownDone = false;

		KillTilesLeftUp();
		KillTilesRightUp();
		KillTilesLeftDown();
		KillTilesRightDown();

		ScheduledTaskManager.main.WaitUntil(_unspawnXDoneDele).Then(delegate
		{
			ScheduledTaskManager.main.WaitForFrame(5).Then(delegate
			{
				destroying = false;
			});
		});

    }

	private bool _checkUnspawnXDone;

	private bool _LeftUpDone;
	private bool _RightUpDone;
	private bool _LeftDownDone;
	private bool _RightDownDone;

	private UntilTaskPredicate _unspawnXDoneDele;

	/// <summary>
	/// Passes only when every diagonal chain has set its flag.
	/// </summary>
	private bool UnspawnXDoneInspector(float elapse)
	{
		if(!_LeftUpDone || !_RightUpDone || !_LeftDownDone || !_RightDownDone)
		{
			return false;
		}

		return true;
	}


    /// <summary>
    /// Left-up counterpart of KillTilesLeft; when a beam is stopped, it runs the Leftover helper
    /// before clearing the queue, which gives the same result as the other order.
    /// </summary>
    private void KillTilesLeftUp()
    {
        if (_leftUpContainersToBeKilled.Count > 0)
        {
            TileContainerBase container = _leftUpContainersToBeKilled.Dequeue();
            Tile tile = container.GetCurrentTile();
            if (tile == null)
            {
                List<Blocker> blockers = container.GetCurrentBlockers();
                if (blockers == null || blockers.Count <= 0)
                {
					RemoveContainerFromProcessList(container);
                    KillTilesLeftUp();
                }
                else
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesLeftUp();
                        });

                    }
                    else
                    {
                        KillTilesLeftUpLeftover();
                        _leftUpContainersToBeKilled.Clear();
                        _LeftUpDone = true;
                    }

                }

            }
            else
            {
                if (tile.tileType != TileTypeEnum.Item
                    && tile.currentTile.TestDestroyState() == false
                    && tile.currentTile.TestSlideState() == false)
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesLeftUp();
                        });
                    }
                    else
                    {
                        KillTilesLeftUpLeftover();
                        _leftUpContainersToBeKilled.Clear();
                        _LeftUpDone = true;
                    }

                }
                else
                {
                    RemoveContainerFromProcessList(container);
                    KillTilesLeftUp();
                }

            }

        }
        else
        {
            _LeftUpDone = true;
        }
    }

    /// <summary>
    /// Right-up counterpart of KillTilesLeft, setting _RightUpDone; its Leftover helper is
    /// KillTilesRighUpLeftover.
    /// </summary>
    private void KillTilesRightUp()
    {
        if (_rightUpContainersToBeKilled.Count > 0)
        {
            TileContainerBase container = _rightUpContainersToBeKilled.Dequeue();
            Tile tile = container.GetCurrentTile();
            if (tile == null)
            {
                List<Blocker> blockers = container.GetCurrentBlockers();
                if (blockers == null || blockers.Count <= 0)
                {
					RemoveContainerFromProcessList(container);
                    KillTilesRightUp();
                }
                else
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesRightUp();
                        });
                    }
                    else
                    {
                        _rightUpContainersToBeKilled.Clear();
                        KillTilesRighUpLeftover();
                        _RightUpDone = true;
                    }

                }


            }
            else
            {
                if (tile.tileType != TileTypeEnum.Item 
                    && tile.currentTile.TestDestroyState() == false
                    && tile.currentTile.TestSlideState() == false)
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesRightUp();
                        });
                    }
                    else
                    {
                        _rightUpContainersToBeKilled.Clear();
                        KillTilesRighUpLeftover();
                        _RightUpDone = true;
                    }

                }
                else
                {
                    RemoveContainerFromProcessList(container);
                    KillTilesRightUp();
                }

            }


        }
        else
        {
            _RightUpDone = true;
        }
    }

    /// <summary>
    /// Left-down counterpart of KillTilesLeft, setting _LeftDownDone.
    /// </summary>
    private void KillTilesLeftDown()
    {
        if (_leftDownContainersToBeKilled.Count > 0)
        {
            TileContainerBase container = _leftDownContainersToBeKilled.Dequeue();
            Tile tile = container.GetCurrentTile();
            if (tile == null)
            {
                List<Blocker> blockers = container.GetCurrentBlockers();
                if (blockers == null || blockers.Count <= 0)
                {
					RemoveContainerFromProcessList(container);
                    KillTilesLeftDown();
                }
                else
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesLeftDown();
                        });

                    }
                    else
                    {
                        _leftDownContainersToBeKilled.Clear();
                        KillTilesLeftDownLeftover();
                        _LeftDownDone = true;
                    }

                }


            }
            else
            {
                if (tile.tileType != TileTypeEnum.Item 
                    && tile.currentTile.TestDestroyState() == false 
                    && tile.currentTile.TestSlideState() == false)
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesLeftDown();
                        });
                    }
                    else
                    {
                        KillTilesLeftDownLeftover();
                        _leftDownContainersToBeKilled.Clear();
                        _LeftDownDone = true;
                    }

                }
                else
                {
                    RemoveContainerFromProcessList(container);
                    KillTilesLeftDown();
                }

            }

        }
        else
        {
            _LeftDownDone = true;
        }
    }

    /// <summary>
    /// Right-down counterpart of KillTilesLeft, setting _RightDownDone.
    /// </summary>
    private void KillTilesRightDown()
    {
        if (_rightDownContainersToBeKilled.Count > 0)
        {
            TileContainerBase container = _rightDownContainersToBeKilled.Dequeue();
            Tile tile = container.GetCurrentTile();
            if (tile == null)
            {
                List<Blocker> blockers = container.GetCurrentBlockers();
                if (blockers == null || blockers.Count <= 0)
                {
					RemoveContainerFromProcessList(container);
                    KillTilesRightDown();
                }
                else
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesRightDown();
                        });
                    }
                    else
                    {
                        _rightDownContainersToBeKilled.Clear();
                        KillTilesRightDownLeftover();
                        _RightDownDone = true;
                    }
                }

            }
            else
            {
                if (tile.tileType != TileTypeEnum.Item
                    && tile.currentTile.TestDestroyState() == false
                    && tile.currentTile.TestSlideState() == false)
                {
                    if (ProcessDestroyByContainer(container, _unspawnData))
                    {
                        ScheduledTaskManager.main.WaitForFrame(2).Then(delegate
                        {
                            RemoveContainerFromProcessList(container);
                            KillTilesRightDown();
                        });
                    }
                    else
                    {
                        _rightDownContainersToBeKilled.Clear();
                        KillTilesRightDownLeftover();
                        _RightDownDone = true;
                    }
                }
                else
                {
                    RemoveContainerFromProcessList(container);
                    KillTilesRightDown();
                }

            }

        }
        else
        {
            _RightDownDone = true;
        }
    }


	/// <summary>
	/// Tiles waiting for the colour clear; filled by UnspawnFive and drained one per step by
	/// KillTileUnspawnFive.
	/// </summary>
	private Queue<Tile> _unspawnFiveTilesToBeKilled = new Queue<Tile>();
    /// <summary>
    /// Colour clear: queues each qualifying tile in the manager's activeTiles that has the source
    /// tile's element, then lets Update step through them. Unlike the beams, it registers no
    /// containers for processing; it only flags each target's column changed. destroying clears
    /// twenty frames after the queue empties.
    /// </summary>
    public void UnspawnFive(object d)
    {
		destroying = true;
        _unspawnData = d as TileStateData;
        _unspawnData.score = ConfigContext.Instance.configFiles.scorePoint.destroyFive;
        _currentContainer = GetCurrentContainer();

        EffectLibrary.GetInstance().PlayFive(_currentContainer.GetPosition());

		_unspawnFiveTilesToBeKilled.Clear ();

		// Excluded: inactive objects, tiles already destroying, items, spider webs, MatchFive
		// tiles, quick sand, time bombs, and tiles newly spawned or newly converted.
		foreach(Tile currentTile in TileGameManager.Instance.activeTiles) 
		{
			if(currentTile.gameObject.activeSelf == false)
				continue;
			if(currentTile.currentTile.TestDestroyState())
				continue;
			if(currentTile.tileType == TileTypeEnum.Item || currentTile.tileType == TileTypeEnum.SpiderWeb)
				continue;
			if(currentTile.tileType == TileTypeEnum.MatchFive)
				continue;
			if(currentTile.tileType == TileTypeEnum.QuickSand)
				continue;
			if(currentTile.tileType == TileTypeEnum.TimeBomb)
				continue;
			if(currentTile.newlySpawned || currentTile.newlyConverted)
				continue;
			// With no source tile every candidate is skipped, so the queue stays empty and the
			// completion predicate passes at once.
			if(_unspawnData.sourceTile == null)
				continue;
			if(currentTile.tileElementType != _unspawnData.sourceTile.tileElementType)
				continue;
			if(_unspawnFiveTilesToBeKilled.Contains(currentTile))
				continue;

			_unspawnFiveTilesToBeKilled.Enqueue (currentTile);
			// Each target must sit over a container, since GetCurrentContainer's result is used
			// here without a null check.
			currentTile.GetCurrentContainer().groundContainer.column.changed = true;
		}

		// _unspawnFiveGoing lets Update start the first step; _checkUnspawnFiveDone keeps Update
		// stepping while the queue holds tiles.
		_unspawnFiveGoing = true;
		_checkUnspawnFiveDone = true;

		ScheduledTaskManager.main.WaitUntil(_unspawnFiveDoneDele).Then(delegate
		{
			ScheduledTaskManager.main.WaitForFrame(20).Then(delegate
			{
				destroying = false;
			});
		});
						
	}

	private bool _unspawnFiveGoing;
	private bool _checkUnspawnFiveDone;

	private UntilTaskPredicate _unspawnFiveDoneDele;

	/// <summary>
	/// Passes once the queue is empty and turns off Update's stepping, so each new colour clear
	/// must set _checkUnspawnFiveDone again, as UnspawnFive does.
	/// </summary>
	private bool UnspawnFiveDoneInspector(float elapse)
	{
		if(_unspawnFiveTilesToBeKilled.Count <= 0)
		{
			_checkUnspawnFiveDone = false;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Unity calls this each frame. It applies a pending init spawn once, then advances the colour
	/// clear. A new step starts only when none is pending, because _unspawnFiveGoing is cleared
	/// here and set again only after the scheduled step has run.
	/// </summary>
	void Update()
	{	
		if (isToInitSpawn)
		{
			InitSpawn();
			isToInitSpawn = false;
		}

		if (_checkUnspawnFiveDone && _unspawnFiveTilesToBeKilled.Count > 0) 
		{
			if(_unspawnFiveGoing)
			{
				KillTileUnspawnFive();
				_unspawnFiveGoing = false;
			}
		}
	}

	/// <summary>
	/// Waits three frames, then destroys the next queued tile with a trail effect from this tile's
	/// container to the target, and allows the next step. Example: three queued tiles are destroyed
	/// at least three frames apart, each step scheduled on the Update after the previous one ran.
	/// </summary>
	private void KillTileUnspawnFive()
	{
		ScheduledTaskManager.main.WaitForFrame(3).Then(delegate
		{
			Tile t = _unspawnFiveTilesToBeKilled.Dequeue ();
			EffectLibrary.GetInstance().PlayFive2 (_currentContainer.GetPosition (), t.GetPosition ());
			t.Destruct (_unspawnData);
			_unspawnFiveGoing = true;
		});
	}

    /// <summary>
    /// Unregisters every container in the left list from the merge process list, not only those
    /// still queued, including non-Normal ones never registered; checking Contains first means
    /// absent ones are passed over.
    /// </summary>
    private void KillTilesLeftLeftover()
    {
        foreach (var gContainer in _currentContainer.leftContainers)
        {
            if (TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(gContainer))
            {
                TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(gContainer);
            }
        }
    }

    /// <summary>
    /// The remaining Leftover helpers repeat this for their own direction list.
    /// </summary>
    private void KillTilesRightLeftover()
    {
        foreach (var gContainer in _currentContainer.rightContainers)
        {
            if (TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(gContainer))
            {
                TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(gContainer);
            }
        }
    }

    private void KillTilesUpLeftover()
    {
        foreach (var gContainer in _currentContainer.upwardContainers)
        {
            if (TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(gContainer))
            {
                TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(gContainer);
            }
        }
    }

    private void KillTilesDownLeftover()
    {
        foreach (var gContainer in _currentContainer.downwardContainers)
        {
            if (TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(gContainer))
            {
                TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(gContainer);
            }
        }
    }

    private void KillTilesLeftUpLeftover()
    {
        foreach (var gContainer in _currentContainer.leftUpContainers)
        {
            if (TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(gContainer))
            {
                TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(gContainer);
            }
        }
    }

    private void KillTilesRighUpLeftover()
    {
        foreach (var gContainer in _currentContainer.rightUpContainers)
        {
            if (TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(gContainer))
            {
                TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(gContainer);
            }
        }
    }

    private void KillTilesLeftDownLeftover()
    {
        foreach (var gContainer in _currentContainer.leftDownContainers)
        {
            if (TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(gContainer))
            {
                TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(gContainer);
            }
        }
    }

    private void KillTilesRightDownLeftover()
    {
        foreach (var gContainer in _currentContainer.rightDownContainers)
        {
            if (TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(gContainer))
            {
                TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(gContainer);
            }
        }
    }

    #region Special Destroy
    /// <summary>
    /// Data of the latest UnspawnHorizontal, UnspawnVertical, UnspawnX or UnspawnFive call, read by
    /// every running chain step. Starting another of them on this tile while one runs replaces the
    /// data the earlier chains pass on.
    /// </summary>
    private TileStateData _unspawnData;
    /// <summary>
    /// Cross-and-diagonal hit scored with destroyT. It refreshes the edge and corner ray origins
    /// from the current position, casts eight rays of length 20 and passes each single hit to
    /// ProcessHit. Each direction affects only the container that ray returns. The results are not
    /// checked, so a spider web on one ray does not stop the others.
    /// </summary>
    public void UnspawnTileL(object d)
    {
        TileStateData data = d as TileStateData;
        data.score = ConfigContext.Instance.configFiles.scorePoint.destroyT;
        UpdateRayPosition();
        UpdateSlideRayPosition();
        
        RaycastHit2D hit = _rayCaster.CastRayUp( _upRayCastPoint,20f, _cLayerMask);
        ProcessHit(hit, data);

        hit = _rayCaster.CastRayLeft( _leftRayCastPoint,20f, _cLayerMask);
        ProcessHit(hit, data);

        hit = _rayCaster.CastRayRight( _rightRayCastPoint,20f, _cLayerMask);
        ProcessHit(hit, data);

        hit = _rayCaster.CastRayDown( _downRayCastPoint,20f, _cLayerMask);
        ProcessHit(hit, data);

        hit = _rayCaster.CastRayLeftUp( _leftUpRayCastPoint,20f, _cLayerMask);
        ProcessHit(hit, data);

        hit = _rayCaster.CastRayRightUp( _rightUpRayCastPoint,20f, _cLayerMask);
        ProcessHit(hit, data);

        hit = _rayCaster.CastRayLeftDown( _leftDownRayCastPoint,20f, _cLayerMask);
        ProcessHit(hit, data);

        hit = _rayCaster.CastRayRightDown( _rightDownRayCastPoint,20f, _cLayerMask);
        ProcessHit(hit, data);

    }

    /// <summary>
    /// Walks hits in array order and stops at the first one ProcessHit reports as absorbed by a
    /// spider web, cage or stone; later hits are left alone.
    /// </summary>
    public void ProcessHits(RaycastHit2D[] hits, TileStateData data)
    {
        foreach(var hit in hits)
        {
            if (ProcessHit(hit, data))
            {
                break;
            }
        }

    }

    /// <summary>
    /// Acts on the container behind one ray hit and returns true only when the hit is absorbed. An
    /// unblocked spider web is destroyed and absorbs. Another unblocked tile is destroyed unless
    /// newly converted or an item, and does not absorb. With no tile, or a blocked one, the first
    /// cage or stone among the blockers is destroyed and absorbs; ice and other blockers are
    /// untouched and give false.
    /// </summary>
    public bool ProcessHit(RaycastHit2D hit, TileStateData data)
    {
        // A hit without a collider is treated as hitting no container.
        TileContainerBase currentContainer = hit.collider ? hit.collider.GetComponent<TileContainerBase>() : null;
        if (currentContainer)
        {
            Tile tile = currentContainer.GetCurrentTile();
            if (tile && tile.isBlocked == false)
            {
                if (tile.tileType == TileTypeEnum.SpiderWeb)
                {					
                    tile.Destruct(data);
                    return true;
                }
                else
                {
                    if (tile.newlyConverted == false && tile.tileType != TileTypeEnum.Item)
                    {
                        tile.Destruct(data);
                    }
                }
            }
            else
            {
                List<Blocker> blockers = currentContainer.GetCurrentBlockers();
                if (blockers != null && blockers.Count > 0)
                {
                    // The first blocker that is a cage or a stone wins, in list order; only stones
                    // are flagged speciallyDestroied.
                    foreach (Blocker blocker in blockers)
                    {						
                        if (blocker.blockerType == BlockerTypeEnum.Cage)
                        {							
                            blocker.Destruct();
                            return true;
                        }
                        else if (blocker.blockerType == BlockerTypeEnum.CrackedStone
                            || blocker.blockerType == BlockerTypeEnum.Stone
                            || blocker.blockerType == BlockerTypeEnum.SpecialStone)
                        {
                            blocker.speciallyDestroied = true;
                            blocker.Destruct();
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

	/// <summary>
	/// Linear search of the merge object's current matched tiles; false when the list is empty or
	/// the tile is not in it.
	/// </summary>
	private bool IsMatchedTile(TileBehaviour testTile)
	{
		bool result = false;

		if(TileGameManager.Instance.tileMerge.currentMatchedTiles.Count > 0)
		{
			foreach(var tile in TileGameManager.Instance.tileMerge.currentMatchedTiles)
			{
				if(testTile == tile)
				{
					result = true;
					break;
				}
			}
		}

		return result;
	}

    /// <summary>
    /// Applies one beam hit to a container and returns whether the beam may continue. Only an
    /// unblocked spider web not already destroying returns false, after being destroyed. Other
    /// unblocked tiles are destroyed unless newly converted, an item, booked for convert or already
    /// destroying. With no tile or a blocked one, exactly one blocker is destroyed, by priority
    /// cage, stone, then ice. A null container returns true.
    /// </summary>
    public bool ProcessDestroyByContainer(TileContainerBase container, TileStateData data)
    {
        bool result = true;
        if (container)
        {
            Tile tile = container.GetCurrentTile();
            if (tile != null && tile.isBlocked == false)
            {
                if (tile.tileType == TileTypeEnum.SpiderWeb)
                {
                    if (!tile.currentTile.TestDestroyState())
                    {
						// Spider webs skip the item and booked-for-convert checks; they are
						// flagged speciallyDestroied only when neither newly spawned nor newly
						// converted.
						if(!tile.newlySpawned && !tile.newlyConverted)
						{
							tile.speciallyDestroied = true;
						}
                        tile.Destruct(data);
                        result = false;
                    }

                }
                else
                {
                    if (tile.newlyConverted == false && tile.tileType != TileTypeEnum.Item && tile.isBookedForConvert == false)
                    {
                        if (!tile.currentTile.TestDestroyState())
                        {
							// A tile in the current match or newly spawned is destroyed without
							// the speciallyDestroied flag.
							if(!tile.newlySpawned && !IsMatchedTile(tile))
							{
								tile.speciallyDestroied = true;
							}
                            tile.Destruct(data);
                            result = true;
                        }
                    }

                }
            }
            else
            {
                List<Blocker> blockers = container.GetCurrentBlockers();
                if (blockers != null && blockers.Count > 0)
                {
                    // Example: blockers [Ice, Cage] lose the cage and keep the ice for a later
                    // hit; [Ice, Stone] lose the stone.
                    Blocker hasCage = HasCage(blockers);
                    if (hasCage != null)
                    {
						hasCage.speciallyDestroied = true;
                        hasCage.Destruct();
                        result = true;
                    }
                    else
                    {
                        Blocker hasStone = HasStone(blockers);
                        if (hasStone != null)
                        {
                            hasStone.speciallyDestroied = true;
                            hasStone.Destruct();
                            result = true;
                        }
                        else
                        {
                            Blocker hasIce = HasIce(blockers);
                            if (hasIce != null)
                            {
                                hasIce.speciallyDestroied = true;
                                hasIce.Destruct();
                                result = true;
                            }
                        }
                    }
                }

            }
        }
        return result;
    }

    /// <summary>
    /// First blocker of any stone type in list order, or null.
    /// </summary>
    private Blocker HasStone(List<Blocker> blockers)
    {
        Blocker result = null;

        foreach (Blocker current in blockers)
        {
            if (current.blockerType == BlockerTypeEnum.CrackedStone
                || current.blockerType == BlockerTypeEnum.Stone
                || current.blockerType == BlockerTypeEnum.SpecialStone)
            {
                result = current;
                break;
            }
        }

        return result;
    }

    private Blocker HasCage(List<Blocker> blockers)
    {
        Blocker result = null;

        foreach (Blocker current in blockers)
        {
            if (current.blockerType == BlockerTypeEnum.Cage)
            {
                result = current;
                break;
            }
        }

        return result;

    }

    /// <summary>
    /// First Ice or HeavyIce blocker in list order, or null; HasCage does the same for cages.
    /// </summary>
    private Blocker HasIce(List<Blocker> blockers)
    {
        Blocker result = null;

        foreach (Blocker current in blockers)
        {
            if (current.blockerType == BlockerTypeEnum.Ice
                || current.blockerType == BlockerTypeEnum.HeavyIce)
            {
                result = current;
                break;
            }
        }

        return result;

    }

    /// <summary>
    /// Registers a container with the merge object's process list once; duplicates are ignored.
    /// </summary>
    private void AddContainterToProcessList(TileContainerBase cToBeAdded)
    {
        if (TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(cToBeAdded) == false)
        {
            TileGameManager.Instance.tileMerge.containersToBeProcessed.Add(cToBeAdded);
        }
    }

    /// <summary>
    /// Unregisters a container if present; an absent container is ignored, so a second call has no
    /// further effect.
    /// </summary>
    private void RemoveContainerFromProcessList(TileContainerBase cToBeAdded)
    {
        if(TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(cToBeAdded))
        {
            TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(cToBeAdded);
        }
    }

    #endregion

    /// <summary>
    /// Maps each of the six plain elements to the item value of the same name through the itemType
    /// setter, so _currentTile is updated too; any other element leaves itemType as it was.
    /// </summary>
    public void SetNormalTileItemType(TileElementEnum _tileElementType)
    {
        if (_tileElementType == TileElementEnum.TileFire)
        {
            itemType = ItemTypeEnum.TileFire;
        }
        else if (_tileElementType == TileElementEnum.TileFlower)
        {
            itemType = ItemTypeEnum.TileFlower;
        }
        else if (_tileElementType == TileElementEnum.TileMashroom)
        {
            itemType = ItemTypeEnum.TileMashroom;
        }
        else if (_tileElementType == TileElementEnum.TileSun)
        {
            itemType = ItemTypeEnum.TileSun;
        }
        else if (_tileElementType == TileElementEnum.TileTree)
        {
            itemType = ItemTypeEnum.TileTree;
        }
        else if (_tileElementType == TileElementEnum.TileWater)
        {
            itemType = ItemTypeEnum.TileWater;
        }
    }

    /// <summary>
    /// Refreshes the container by raycast and forwards the destroyed tile to each neighbouring
    /// container that exists; with no container under this tile nothing is notified.
    /// </summary>
    public void OnNeighbourDestroied(TileBehaviour destroiedTile)
    {
        _currentContainer = GetCurrentContainer();
        if (_currentContainer != null)
        {
            if (_currentContainer.neighborUp != null)
            {
                _currentContainer.neighborUp.OnTileNeighbourDestroied(destroiedTile);
            }

            if (_currentContainer.neighborRight != null)
            {
                _currentContainer.neighborRight.OnTileNeighbourDestroied(destroiedTile);
            }

            if (_currentContainer.neighborDown != null)
            {
                _currentContainer.neighborDown.OnTileNeighbourDestroied(destroiedTile);
            }

            if (_currentContainer.neighborLeft != null)
            {
                _currentContainer.neighborLeft.OnTileNeighbourDestroied(destroiedTile);
            }
        }
    }

    #region EDITOR_TOOLCHAIN

    /// <summary>
    /// Editor-time lookup that fetches the raycaster and container layer mask fresh instead of
    /// using InitAwake's values. It expects a container under the tile, since a miss leaves
    /// hit.collider null and the GetComponent call throws.
    /// </summary>
    public TileContainerBase GetEditorCurrentContainer()
    {
        RayCaster rayCaster = this.GetComponentInChildren<RayCaster>();
        int cLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.TileContainer);
        RaycastHit2D hit = rayCaster.EditorCastRayForward(cLayerMask);
        TileContainerBase _currentContainer = hit.collider.GetComponent<TileContainerBase>();
        return _currentContainer;
    }

    /// <summary>
    /// Writes the field and shows the value in the first tk2dTextMesh child, which must exist.
    /// </summary>
    public void SetEditorDurability(int dur)
    {
        this._durability = dur;
        tk2dTextMesh durabilityMesh = this.GetComponentInChildren<tk2dTextMesh>();
        durabilityMesh.text = dur.ToString();
    }

    /// <summary>
    /// Goes through the tileType property, so a changed type runs the full SetTile switch. Element
    /// and item are written straight to their fields without touching _currentTile, and the sprite
    /// is named after the item value.
    /// </summary>
    public void ResetEditorItem(ItemTypeEnum itemType)
    {
        this.tileType = TileTypeEnum.Item;
        this._tileElementType = TileElementEnum.None;
        this._itemType = itemType;
        tk2dSprite currentSpirit = this.GetComponentInChildren<tk2dSprite>();
        currentSpirit.SetSprite(itemType.ToString());
    }

    /// <summary>
    /// In play mode only the four special types convert t; other types are ignored. In edit mode
    /// the particle systems under t are destroyed immediately before this tile's editor type is
    /// set.
    /// </summary>
    public void SwitchTileType(Tile t, TileTypeEnum tType)
    {
        if (Application.isPlaying)
        {
            if (tType == TileTypeEnum.SpecialHorizon)
            {
                t.ConvertToSpecialHorizon();
            }
            else if (tType == TileTypeEnum.SpecialVertical)
            {
                t.ConvertToSpecialVertical();
            }
            else if (tType == TileTypeEnum.MatchT)
            {
                t.ConvertToT();
            }
            else if (tType == TileTypeEnum.MatchFive)
            {
                t.ConvertToFive();
            }
        }
        else
        {
            ParticleSystem[] particleSystems = t.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in particleSystems)
            {
                DestroyImmediate(p.gameObject);
            }
            this.SetEditorTileType(tType);
        }
    }

    /// <summary>
    /// Editor-only type change: writes fields directly and picks a sprite, without selecting a
    /// component or changing state. The line and T types derive the item from the element and use
    /// element-specific sprites. MatchFive clears element and item. QuickSand also moves the
    /// sprite's parent to the configured z layer. Unlisted types are ignored.
    /// </summary>
    public void SetEditorTileType(TileTypeEnum tileType)
    {
        tk2dSprite sprite = this.GetComponentInChildren<tk2dSprite>();
        Transform parent = sprite.transform.parent;
        TileConfigData tData = GameObjectUtil.FindObjectByType<TileConfigData>();
        switch (tileType)
        {
            case TileTypeEnum.Normal:
                this._tileType = TileTypeEnum.Normal;
                this.DressMeEditor(this._tileElementType);
                break;

            case TileTypeEnum.Spawner:
                this._tileType = TileTypeEnum.Spawner;
                this._tileElementType = TileElementEnum.None;
                // Spawner uses the TileTypeEnum overload, so its sprite is named after the type
                // rather than an element.
                this.DressMeEditor(tileType);
                break;

            case TileTypeEnum.SpecialHorizon:
                this._tileType = TileTypeEnum.SpecialHorizon;
                this.SetEditorNormalTileItemType(this._tileElementType);
                this.DressSpecialHorizontalEditor(this._tileElementType);
                break;

            case TileTypeEnum.SpecialVertical:
                this._tileType = TileTypeEnum.SpecialVertical;
                this.SetEditorNormalTileItemType(this._tileElementType);
                this.DressSpecialVerticalEditor(this._tileElementType);
                break;

            case TileTypeEnum.MatchT:
                this._tileType = TileTypeEnum.MatchT;
                this.SetEditorNormalTileItemType(this._tileElementType);
                this.DressSpecialTEditor(this._tileElementType);
                break;

            case TileTypeEnum.MatchFive:
                this._tileElementType = TileElementEnum.None;
                this._tileType = TileTypeEnum.MatchFive;
                this._itemType = ItemTypeEnum.None;
                this.DressSpecialFiveEditor();
                break;

            case TileTypeEnum.ColorStar:
                this._tileType = tileType;
                this.DressMeEditor(this._tileElementType);
                break;

            case TileTypeEnum.QuickSand:
                this._tileType = tileType;
                float zValue = tData.blockerQuickSandLayer;
                parent.transform.position = parent.transform.position.ModifyZ(zValue);
                this.DressMeEditor(TileTypeEnum.QuickSand);
                break;

            case TileTypeEnum.SpiderWeb:
                this._tileType = tileType;
                this.DressMeEditor(TileTypeEnum.SpiderWeb);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Field-only twin of SetNormalTileItemType for editor use: it sets _itemType without
    /// forwarding to _currentTile.
    /// </summary>
    public void SetEditorNormalTileItemType(TileElementEnum _tileElementType)
    {
        if (_tileElementType == TileElementEnum.TileFire)
        {
            this._itemType = ItemTypeEnum.TileFire;
        }
        else if (_tileElementType == TileElementEnum.TileFlower)
        {
            this._itemType = ItemTypeEnum.TileFlower;
        }
        else if (_tileElementType == TileElementEnum.TileMashroom)
        {
            this._itemType = ItemTypeEnum.TileMashroom;
        }
        else if (_tileElementType == TileElementEnum.TileSun)
        {
            this._itemType = ItemTypeEnum.TileSun;
        }
        else if (_tileElementType == TileElementEnum.TileTree)
        {
            this._itemType = ItemTypeEnum.TileTree;
        }
        else if (_tileElementType == TileElementEnum.TileWater)
        {
            this._itemType = ItemTypeEnum.TileWater;
        }

    }

    /// <summary>
    /// Replaces the tile's particle effect. Any UnspawnEffect child is unspawned first, then a
    /// coloured effect is chosen from the tile's current tileElementType and parented to this tile.
    /// For an element outside the six listed, _parObject keeps its previous value.
    /// </summary>
    public void ChangeEffect(TileElementEnum _enum)
    {
        UnspawnEffect effect = this.GetComponentInChildren<UnspawnEffect>();
        if (effect != null)
        {
            effect.Unspawn();
        }
        switch (tileElementType)
        {
            case TileElementEnum.TileFire:
                _currentTile._parObject = EffectLibrary.GetInstance().RedSpecial(this.GetPosition());
                break;
            case TileElementEnum.TileSun:
                _currentTile._parObject = EffectLibrary.GetInstance().YellowSpecial(this.GetPosition());
                break;
            case TileElementEnum.TileTree:
                _currentTile._parObject = EffectLibrary.GetInstance().GreenSpecial(this.GetPosition());
                break;
            case TileElementEnum.TileWater:
                _currentTile._parObject = EffectLibrary.GetInstance().BlueSpecial(this.GetPosition());
                break;
            case TileElementEnum.TileMashroom:
                _currentTile._parObject = EffectLibrary.GetInstance().OrangeSpecial(this.GetPosition());
                break;
            case TileElementEnum.TileFlower:
                _currentTile._parObject = EffectLibrary.GetInstance().PurPleSpecial(this.GetPosition());
                break;
        }
        _currentTile._parObject.transform.parent = this.transform;
    }

    /// <summary>
    /// Same replacement using the rainbow effect, whatever the element.
    /// </summary>
    public void ChangeEffect()
    {
        UnspawnEffect effect = this.GetComponentInChildren<UnspawnEffect>();
        if (effect != null)
        {
            effect.Unspawn();
        }
        _currentTile._parObject = EffectLibrary.GetInstance().RainbowPotion(this.GetPosition());
        _currentTile._parObject.transform.parent = this.transform;
    }

    public void SetEditorElementType(TileElementEnum elementType)
    {
        this._tileElementType = elementType;

    }

    /// <summary>
    /// Editor randomiser. The element range is ConditionConfig's tileElementCount plus one, falls
    /// back to 7 when there is no config or the value is below 4, and is capped at 7. Integer
    /// Random.Range excludes its upper bound, so values run from 1 to range minus 1. Example:
    /// tileElementCount 4 gives range 5 and elements 1 to 4; no config gives 1 to 6.
    /// </summary>
    public void ResetEditorRandomTile()
    {
        int totalElementAmount = 7;
        ConditionConfig currentConfig = GameObjectUtil.FindObjectByType<ConditionConfig>();

        int levelAmount = 0;
        if (currentConfig != null)
        {
            levelAmount = currentConfig.tileElementCount + 1;
        }
        if (levelAmount < 4)
        {
            levelAmount = totalElementAmount;
        }
        else
        {
            levelAmount = ((totalElementAmount > levelAmount) ? levelAmount : totalElementAmount);
        }
        if (this._tileType == TileTypeEnum.ColorStar)
        {
            // Colour stars take a blocker sprite mapped from the element; other tiles use the
            // element's own name as sprite.
            int rand = UnityEngine.Random.Range(1, levelAmount);
            this._tileElementType = (TileElementEnum)rand;
            tk2dSprite sprite = this.GetComponentInChildren<tk2dSprite>();
            string spriteName = this.TileToBlockerType(this._tileElementType).ToString();
            sprite.SetSprite(spriteName);
        }
        else
        {
            int rand = UnityEngine.Random.Range(1, levelAmount);
            this._tileElementType = (TileElementEnum)rand;
            tk2dSprite sprite = this.GetComponentInChildren<tk2dSprite>();
            sprite.SetSprite(this._tileElementType.ToString());
        }
        this.SetEditorNormalTileItemType(this._tileElementType);
    }

    /// <summary>
    /// Colour stars show the blocker sprite for the element; every other type uses the element name
    /// directly as the sprite name.
    /// </summary>
    protected void DressMeEditor(TileElementEnum tileInfo)
    {
        if (this._tileType == TileTypeEnum.ColorStar)
        {
            string spriteName = this.TileToBlockerType(tileInfo).ToString();
            this.GetComponentInChildren<tk2dSprite>().SetSprite(spriteName);
        }
        else
        {
            this.GetComponentInChildren<tk2dSprite>().SetSprite(tileInfo.ToString());
        }
    }

    /// <summary>
    /// Maps each plain element to its horizontal special sprite; any other element leaves the
    /// sprite unchanged.
    /// </summary>
    protected void DressSpecialHorizontalEditor(TileElementEnum _tileElement)
    {
        switch (_tileElement)
        {
            case TileElementEnum.TileFire:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileFireHorizontalSpecial.ToString());
                break;
            case TileElementEnum.TileSun:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileSunHorizontalSpecial.ToString());
                break;
            case TileElementEnum.TileTree:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileTreeHorizontalSpecial.ToString());
                break;
            case TileElementEnum.TileWater:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileWaterHorizontalSpecial.ToString());
                break;
            case TileElementEnum.TileMashroom:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileMashroomHorizontalSpecial.ToString());
                break;
            case TileElementEnum.TileFlower:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileFlowerHorizontalSpecial.ToString());
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Vertical counterpart of DressSpecialHorizontalEditor, with the same fallthrough for other
    /// elements.
    /// </summary>
    protected void DressSpecialVerticalEditor(TileElementEnum _tileElement)
    {
        switch (_tileElement)
        {
            case TileElementEnum.TileFire:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileFireVerticalSpecial.ToString());
                break;
            case TileElementEnum.TileSun:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileSunVerticalSpecial.ToString());
                break;
            case TileElementEnum.TileTree:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileTreeVerticalSpecial.ToString());
                break;
            case TileElementEnum.TileWater:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileWaterVerticalSpecial.ToString());
                break;
            case TileElementEnum.TileMashroom:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileMashroomVerticalSpecial.ToString());
                break;
            case TileElementEnum.TileFlower:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileFlowerVerticalSpecial.ToString());
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// T-shaped counterpart of DressSpecialHorizontalEditor, with the same fallthrough for other
    /// elements.
    /// </summary>
    protected void DressSpecialTEditor(TileElementEnum _tileElement)
    {
        switch (_tileElement)
        {
            case TileElementEnum.TileFire:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileFireTSpecial.ToString());
                break;
            case TileElementEnum.TileSun:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileSunTSpecial.ToString());
                break;
            case TileElementEnum.TileTree:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileTreeTSpecial.ToString());
                break;
            case TileElementEnum.TileWater:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileWaterTSpecial.ToString());
                break;
            case TileElementEnum.TileMashroom:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileMashroomTSpecial.ToString());
                break;
            case TileElementEnum.TileFlower:
                this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.TileFlowerTSpecial.ToString());
                break;
            default:
                break;
        }
    }

    protected void DressSpecialFiveEditor()
    {
        this.GetComponentInChildren<tk2dSprite>().SetSprite(TileElementEnum.RainbowPotion.ToString());
    }

    /// <summary>
    /// Maps plain elements to their Start blocker values; any other element returns StartFire, the
    /// initial value.
    /// </summary>
    public BlockerElementEnum TileToBlockerType(TileElementEnum tileElementType)
    {
        BlockerElementEnum result = BlockerElementEnum.StartFire;
        switch (tileElementType)
        {
            case TileElementEnum.TileFire:
                result = BlockerElementEnum.StartFire;
                break;
            case TileElementEnum.TileFlower:
                result = BlockerElementEnum.StartFlower;
                break;
            case TileElementEnum.TileMashroom:
                result = BlockerElementEnum.StartMashroom;
                break;
            case TileElementEnum.TileSun:
                result = BlockerElementEnum.StartSun;
                break;
            case TileElementEnum.TileTree:
                result = BlockerElementEnum.StartTree;
                break;
            case TileElementEnum.TileWater:
                result = BlockerElementEnum.StartWater;
                break;
        }
        return result;
    }

    /// <summary>
    /// Sprite named after the tile type itself, used for spawner, quick sand and spider web.
    /// </summary>
    protected void DressMeEditor(TileTypeEnum tileInfo)
    {
        this.GetComponentInChildren<tk2dSprite>().SetSprite(tileInfo.ToString());
    }
    #endregion

    public void Destruct()
    {
        Destruct(null);
    }
    /// <summary>
    /// Destruction entry point. In a caged container the container is notified instead and the
    /// tile's state is left unchanged. Otherwise, with or without a container, the tile enters its
    /// destroy state only when neither blocked nor newly spawned.
    /// </summary>
    public void Destruct(TileStateData data)
    {
        TileContainerBase container = GetCurrentContainer();
        if (container != null)
        {
            if (container.isCaged)
            {
                container.OnTileDestroied(this);
            }
            else
            {
                if (isBlocked == false && newlySpawned == false)
                {
                    GoDestroyState(data);
                }
            }
        }
        else
        {
            if (isBlocked == false && newlySpawned == false)
            {
                GoDestroyState(data);
            }
        }
    }

    /// <summary>
    /// Destroys with fresh state data whose source is the given tile when needTile is set, else
    /// this tile; unlike Destruct it ignores cages and newlySpawned and checks only isBlocked.
    /// </summary>
    public void DestructSpecials(TileBehaviour tile,bool needTile)
    {
        TileStateData stateData = new TileStateData();
        if (needTile)
        {
            stateData.sourceTile = tile;
        }
        else
        {
            stateData.sourceTile = this;
        }
        if (this.isBlocked == false)
        {
            GoDestroyState(stateData);
        }
    }

    /// <summary>
    /// These Destruct variants forward to the matching unspawn routine, so each needs a
    /// TileStateData argument just as those routines do.
    /// </summary>
    public void DestructT(object data)
    {
        UnspawnX(data);
    }

    public void DestructL(object data)
    {
        UnspawnTileL(data);
    }

    public void DramaticDestructL(object data)
    {
    }

    public void DestructHorizontal(object data)
    {
        UnspawnHorizontal(data);
    }

    public void DestructVertical(object data)
    {
        UnspawnVertical(data);
    }

    public void DestructFive(object data)
    {
        UnspawnFive(data);
    }

    public void GoStationaryState()
    {
        GoStationaryState(null);
    }

    /// <summary>
    /// The Go methods forward to _currentTile, which carries out the state change, so a component
    /// must already be selected.
    /// </summary>
    public void GoDestroyState(object data)
    {
        _currentTile.GoDestroyState(data);
    }

    public void GoDelayDestroyState()
    {
        _currentTile.GoDelayDestroyState(null);
    }

    public void GoDelayDestroyState(object data)
    {
        _currentTile.GoDelayDestroyState(data);
    }

    public void GoStationaryState(object data)
    {
        _currentTile.GoStationaryState(data);
    }

    public void GoDropState()
    {
        GoDropState(null);
    }

    /// <summary>
    /// Returns false without acting when no component is selected or the tile is already
    /// destroying, so a destroying tile never starts to drop.
    /// </summary>
    public bool GoDropState(object data)
    {
        bool result = false;
        if (_currentTile != null && _currentTile.TestDestroyState() == false)
        {
            _currentTile.GoDropState(data);
            result = true;
        }
        return result;
    }

    public void GoKillState()
    {
        GoKillState(null);
    }

    public void GoKillState(object data)
    {
        _currentTile.GoKillState(data);
    }

    public void GoSlideState(object data)
    {
        _currentTile.GoSlideState(data);
    }

    public void GoMoveState(object data)
    {
        _currentTile.GoMoveState(data);
    }

    public void GoSwitchState(object data)
    {
        _currentTile.GoSwitchState(data);
    }

    public void GoDestroyState()
    {
        GoDestroyState(null);
    }
}
