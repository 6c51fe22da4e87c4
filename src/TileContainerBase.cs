using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One board cell, with a BoxCollider2D on the TileContainer layer. It knows its neighbours in the
/// eight directions (found by raycast when it wakes), the Ground cell of its column and the spawner
/// above it, tracks whether a tile is settled in it or heading for it, and relays tile and blocker
/// events to the blockers on it. The tiles and blockers on the cell are found by testing its centre
/// on the Tile and Blocker layers.
/// </summary>
public class TileContainerBase : MonoBehaviour
{
	public delegate void tileDestroiedHandler(TileBehaviour destroiedTile);
	public delegate void BlockerDestroiedHandler(Blocker destroiedBlocker);
	public delegate void GroundStillHandler(TileContainerBase ground);

	public event tileDestroiedHandler OnTileDestriedEvent;
	public event tileDestroiedHandler OnTileNeighbourDestroiedEvent;
	public event BlockerDestroiedHandler OnBlockerDestriedEvent;
	public event GroundStillHandler OnGroundStillEvent;

	public TileContainerTypeEnum containerType;
	public TileContainerStateEnum containerState;

	// Level flags: an isolated cell cannot be reached from above and is filled by a tile sliding in
	// from a diagonal neighbour.
	public bool isIsolated;
	public bool isTriggerPoint;
	public bool isSliderTriggerPoint;
	public bool hasAvailableSocket;

	// Run-time flags, set by blockers and tile states.
	public bool isObstacle;
	public bool isCaged;
	public bool isSpidered;
	public bool hasSand;
	public bool isBooked;
	public bool isBookedByEye;
	public bool isBookedBySlide;
	public bool slidingIn;
	public bool triggeredToSpawn;
	public bool haveStockTile;
	public bool destinationMark;
	public bool tileJustDestroiedMark;
	public bool proletariatContainer;
	public int destroiedColumTileCount;

	// Run-time links; never filled from the scene.
	[System.NonSerialized]
	public Tile currentTile;
	[System.NonSerialized]
	public Tile registeredTile;
	[System.NonSerialized]
	public Tile currentSpawner;
	[System.NonSerialized]
	public TileContainerBase groundContainer;
	[System.NonSerialized]
	public Column column;
	[System.NonSerialized]
	public RayCaster rayCaster;

	[System.NonSerialized]
	public TileContainerBase neighborUp;
	[System.NonSerialized]
	public TileContainerBase neighborDown;
	[System.NonSerialized]
	public TileContainerBase neighborLeft;
	[System.NonSerialized]
	public TileContainerBase neighborRight;

	// Every cell in each direction, nearest first.
	[System.NonSerialized]
	public TileContainerBase[] upwardContainers = new TileContainerBase[0];
	[System.NonSerialized]
	public TileContainerBase[] downwardContainers = new TileContainerBase[0];
	[System.NonSerialized]
	public List<TileContainerBase> leftContainers = new List<TileContainerBase>();
	[System.NonSerialized]
	public List<TileContainerBase> rightContainers = new List<TileContainerBase>();
	[System.NonSerialized]
	public List<TileContainerBase> leftUpContainers = new List<TileContainerBase>();
	[System.NonSerialized]
	public List<TileContainerBase> rightUpContainers = new List<TileContainerBase>();
	[System.NonSerialized]
	public List<TileContainerBase> leftDownContainers = new List<TileContainerBase>();
	[System.NonSerialized]
	public List<TileContainerBase> rightDownContainers = new List<TileContainerBase>();

	[System.NonSerialized]
	public Queue<Move> dropMoveInfo = new Queue<Move>();

	private const float RayReach = 100f;

	private BoxCollider2D _collider;
	private int _cLayerMask;
	private int _tLayerMask;
	private int _bLayerMask;
	private int _slideCount;
	private int _justDestroiedFrames;
	private bool _wasColumnStill;

	/// <summary>
	/// A Ground cell reports its column; any other cell reports the column it belongs to.
	/// </summary>
	public bool isColumnStill
	{
		get
		{
			Column c = column;
			if (c == null && groundContainer != null)
			{
				c = groundContainer.column;
			}
			return c == null || c.isColumnStill;
		}
	}

	/// <summary>
	/// The direction lists are built here, after the scene has placed every cell, so Column.Start
	/// can read its ground cell's upward list.
	/// </summary>
	void Awake()
	{
		if (rayCaster == null)
		{
			rayCaster = GetComponentInChildren<RayCaster>();
		}
		if (rayCaster == null)
		{
			rayCaster = gameObject.AddComponent<RayCaster>();
		}
		InitContainersAllDirection();
		UpdateGroundContainer();
	}

	/// <summary>
	/// Spawner tiles are found once every object has woken.
	/// </summary>
	void Start()
	{
		if (currentSpawner == null)
		{
			InitCurrentSpawner();
		}
	}

	void Update()
	{
		if (_justDestroiedFrames > 0)
		{
			_justDestroiedFrames--;
			if (_justDestroiedFrames == 0)
			{
				tileJustDestroiedMark = false;
			}
		}

		if (containerType == TileContainerTypeEnum.Ground && column != null)
		{
			bool still = column.isColumnStill;
			if (still && !_wasColumnStill && OnGroundStillEvent != null)
			{
				OnGroundStillEvent(this);
			}
			_wasColumnStill = still;
		}

		if (isIsolated)
		{
			TrySlideIn();
		}
	}

	#region Queries

	public Vector3 GetPosition()
	{
		return transform.position;
	}

	/// <summary>
	/// Collider size times the cell's scale.
	/// </summary>
	public Vector2 GetContainerSize()
	{
		Vector3 scale = transform.lossyScale;
		if (_collider == null)
		{
			_collider = GetComponent<BoxCollider2D>();
		}
		if (_collider == null)
		{
			return new Vector2(scale.x, scale.y);
		}
		return new Vector2(_collider.size.x * scale.x, _collider.size.y * scale.y);
	}

	/// <summary>
	/// Every tile whose collider covers the cell's centre; muted tiles are not found.
	/// </summary>
	public List<Tile> GetCurrentTiles()
	{
		List<Tile> tiles = new List<Tile>();
		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, transform.forward, Mathf.Infinity, TileMask);
		if (hits != null)
		{
			foreach (RaycastHit2D hit in hits)
			{
				if (hit.collider == null)
				{
					continue;
				}
				Tile tile = hit.collider.GetComponent<Tile>();
				if (tile != null && !tiles.Contains(tile))
				{
					tiles.Add(tile);
				}
			}
		}
		return tiles;
	}

	/// <summary>
	/// The tile on this cell, preferring any other tile to the spawner; the spawner only when it is
	/// alone.
	/// </summary>
	public Tile GetCurrentTile()
	{
		Tile spawner = null;
		foreach (Tile tile in GetCurrentTiles())
		{
			if (tile.tileType != TileTypeEnum.Spawner)
			{
				return tile;
			}
			spawner = tile;
		}
		return spawner;
	}

	/// <summary>
	/// The tile on this cell other than the spawner, or null.
	/// </summary>
	public Tile GetCurrentTileBesideSpawner()
	{
		foreach (Tile tile in GetCurrentTiles())
		{
			if (tile.tileType != TileTypeEnum.Spawner)
			{
				return tile;
			}
		}
		return null;
	}

	/// <summary>
	/// The tile on this cell that a blast may take: not the spawner and not already being destroyed.
	/// </summary>
	public Tile GetCurrentMatchableTile()
	{
		foreach (Tile tile in GetCurrentTiles())
		{
			if (tile.tileType != TileTypeEnum.Spawner && tile.currentTile != null && !tile.currentTile.TestDestroyState())
			{
				return tile;
			}
		}
		return null;
	}

	/// <summary>
	/// Every blocker whose collider covers the cell's centre.
	/// </summary>
	public List<Blocker> GetCurrentBlockers()
	{
		List<Blocker> blockers = new List<Blocker>();
		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, transform.forward, Mathf.Infinity, BlockerMask);
		if (hits != null)
		{
			foreach (RaycastHit2D hit in hits)
			{
				if (hit.collider == null)
				{
					continue;
				}
				Blocker blocker = hit.collider.GetComponent<Blocker>();
				if (blocker != null && !blockers.Contains(blocker))
				{
					blockers.Add(blocker);
				}
			}
		}
		return blockers;
	}

	public bool IsOnTileNeighbourDestroiedEventRegistered(tileDestroiedHandler handler)
	{
		if (OnTileNeighbourDestroiedEvent == null)
		{
			return false;
		}
		foreach (System.Delegate registered in OnTileNeighbourDestroiedEvent.GetInvocationList())
		{
			if (registered.Equals(handler))
			{
				return true;
			}
		}
		return false;
	}

	#endregion

	#region Events

	public void OnTileDestroied(TileBehaviour destroiedTile)
	{
		if (OnTileDestriedEvent != null)
		{
			OnTileDestriedEvent(destroiedTile);
		}
	}

	public void OnTileNeighbourDestroied(TileBehaviour destroiedTile)
	{
		if (OnTileNeighbourDestroiedEvent != null)
		{
			OnTileNeighbourDestroiedEvent(destroiedTile);
		}
	}

	public void OnBlockerDestroied(Blocker destroiedBlocker)
	{
		if (OnBlockerDestriedEvent != null)
		{
			OnBlockerDestriedEvent(destroiedBlocker);
		}
	}

	#endregion

	#region Counters and marks

	public void AddDropMoveInfo(Move move)
	{
		dropMoveInfo.Enqueue(move);
	}

	public void IncreaseSlideCount()
	{
		_slideCount++;
	}

	public void IncreaseDestroiedColumTileCount()
	{
		destroiedColumTileCount++;
	}

	public void AddDestroiedColumTileCount(int count)
	{
		destroiedColumTileCount += count;
	}

	/// <summary>
	/// Marks the cell as just emptied for the given number of frames, so the column's post check
	/// does not ask for a tile in the same breath as the destroy.
	/// </summary>
	public void SetJustDestroiedMarkOn(int frames)
	{
		_justDestroiedFrames = frames;
		tileJustDestroiedMark = frames > 0;
	}

	/// <summary>
	/// A cell holds a stock tile when a tile is on it that has not settled there.
	/// </summary>
	public void UpdateStockState()
	{
		haveStockTile = containerState == TileContainerStateEnum.Unfilled && GetCurrentTileBesideSpawner() != null;
	}

	#endregion

	#region Structure

	/// <summary>
	/// Casts from the cell's centre in the eight directions on the TileContainer layer and keeps
	/// the cells whose centres lie on each line, nearest first. The first cell of a list is the
	/// neighbour when it is adjacent.
	/// </summary>
	public void InitContainersAllDirection()
	{
		Vector3 origin = transform.position;
		Vector2 size = GetContainerSize();
		if (size.x <= 0f)
		{
			size.x = 1f;
		}
		if (size.y <= 0f)
		{
			size.y = 1f;
		}

		upwardContainers = CollectContainers(rayCaster.CastRayUpAll(origin, RayReach, ContainerMask), 0, 1, size).ToArray();
		downwardContainers = CollectContainers(rayCaster.CastRayDownAll(origin, RayReach, ContainerMask), 0, -1, size).ToArray();
		leftContainers = CollectContainers(rayCaster.CastRayLeftAll(origin, RayReach, ContainerMask), -1, 0, size);
		rightContainers = CollectContainers(rayCaster.CastRayRightAll(origin, RayReach, ContainerMask), 1, 0, size);
		leftUpContainers = CollectContainers(rayCaster.CastRayLeftUpAll(origin, RayReach, ContainerMask), -1, 1, size);
		rightUpContainers = CollectContainers(rayCaster.CastRayRightUpAll(origin, RayReach, ContainerMask), 1, 1, size);
		leftDownContainers = CollectContainers(rayCaster.CastRayLeftDownAll(origin, RayReach, ContainerMask), -1, -1, size);
		rightDownContainers = CollectContainers(rayCaster.CastRayRightDownAll(origin, RayReach, ContainerMask), 1, -1, size);

		neighborUp = FirstAdjacent(upwardContainers.Length > 0 ? upwardContainers[0] : null, size);
		neighborDown = FirstAdjacent(downwardContainers.Length > 0 ? downwardContainers[0] : null, size);
		neighborLeft = FirstAdjacent(leftContainers.Count > 0 ? leftContainers[0] : null, size);
		neighborRight = FirstAdjacent(rightContainers.Count > 0 ? rightContainers[0] : null, size);
	}

	/// <summary>
	/// The Ground cell at the bottom of this cell's column; a Ground cell is its own.
	/// </summary>
	public void UpdateGroundContainer()
	{
		if (containerType == TileContainerTypeEnum.Ground)
		{
			groundContainer = this;
			return;
		}

		groundContainer = null;
		foreach (TileContainerBase container in downwardContainers)
		{
			if (container.containerType == TileContainerTypeEnum.Ground)
			{
				groundContainer = container;
				break;
			}
		}
	}

	/// <summary>
	/// The nearest spawner tile on this cell or above it in the column.
	/// </summary>
	public void InitCurrentSpawner()
	{
		currentSpawner = FindSpawner(this);
		if (currentSpawner != null)
		{
			return;
		}
		foreach (TileContainerBase container in upwardContainers)
		{
			currentSpawner = FindSpawner(container);
			if (currentSpawner != null)
			{
				return;
			}
		}
	}

	#endregion

	#region Spawning

	/// <summary>
	/// Asks the spawner for a tile for this cell and lets the column drop tiles into it.
	/// </summary>
	public void TriggerSpawnAndDropEvaluate()
	{
		SpawnForMe();
		if (groundContainer != null && groundContainer.column != null)
		{
			groundContainer.column.DropEvaluate();
		}
	}

	/// <summary>
	/// Asks the spawner for a tile for this cell and for every empty cell below it, down to the
	/// first cell that stops a fall.
	/// </summary>
	public void TriggerToSpawnAll()
	{
		if (!SpawnForMe())
		{
			return;
		}
		foreach (TileContainerBase container in downwardContainers)
		{
			if (container.containerType == TileContainerTypeEnum.Solid || container.isCaged || container.isObstacle || container.isSpidered)
			{
				break;
			}
			if (container.containerType == TileContainerTypeEnum.Normal
			    && container.containerState == TileContainerStateEnum.Unfilled
			    && container.registeredTile == null)
			{
				container.SpawnForMe();
			}
		}
	}

	/// <summary>
	/// One request per cell until a tile settles in it (TileStationaryState clears the mark); none
	/// while something above the cell stops tiles from coming down.
	/// </summary>
	private bool SpawnForMe()
	{
		if (currentSpawner == null)
		{
			InitCurrentSpawner();
		}
		if (currentSpawner == null || triggeredToSpawn || HaveCapAbove())
		{
			return false;
		}
		currentSpawner.OnContainerTileDestroy(this);
		triggeredToSpawn = true;
		return true;
	}

	private bool HaveCapAbove()
	{
		foreach (TileContainerBase container in upwardContainers)
		{
			if (container.isObstacle || container.containerType == TileContainerTypeEnum.Solid || container.isSpidered || container.isCaged || container.hasSand)
			{
				return true;
			}
		}
		return false;
	}

	#endregion

	#region Sliding

	/// <summary>
	/// An empty isolated cell takes a settled tile from the cell diagonally above it, left first,
	/// once nothing on the board is moving.
	/// </summary>
	private void TrySlideIn()
	{
		TileGameManager manager = TileGameManager.Instance;
		if (manager == null
		    || containerType != TileContainerTypeEnum.Normal
		    || containerState != TileContainerStateEnum.Unfilled
		    || isBooked || registeredTile != null || slidingIn
		    || isCaged || isObstacle || isSpidered)
		{
			return;
		}
		if (manager.destroying || manager.isDroping || manager.inMoveState || manager.quickSandInfecting || manager.CheckTilsDropping())
		{
			return;
		}
		if (GetCurrentTileBesideSpawner() != null)
		{
			return;
		}

		Tile source = GetSlideSource(leftUpContainers);
		if (source == null)
		{
			source = GetSlideSource(rightUpContainers);
		}
		if (source == null)
		{
			return;
		}

		source.isBookedForSlide = true;
		TileStateData data = new TileStateData();
		data.sourceTile = source;
		data.targetContainer = this;
		source.GoSlideState(data);
	}

	private Tile GetSlideSource(List<TileContainerBase> diagonal)
	{
		if (diagonal.Count == 0)
		{
			return null;
		}
		TileContainerBase container = diagonal[0];
		if (container.containerType != TileContainerTypeEnum.Normal
		    || container.containerState != TileContainerStateEnum.Filled
		    || container.isCaged || container.isObstacle || container.isSpidered
		    || container.registeredTile != null)
		{
			return null;
		}

		Tile tile = container.GetCurrentTileBesideSpawner();
		if (tile == null || tile.currentTile == null || !tile.currentTile.TestStationaryState()
		    || tile.isBlocked || tile.isBookedForSlide || tile.isBookedForConvert || tile.newlyConverted)
		{
			return null;
		}

		switch (tile.tileType)
		{
		case TileTypeEnum.Normal:
		case TileTypeEnum.DiscolourTile:
		case TileTypeEnum.TimeBomb:
		case TileTypeEnum.TimeBonus:
		case TileTypeEnum.MatchT:
		case TileTypeEnum.MatchFive:
		case TileTypeEnum.Super:
		case TileTypeEnum.SpecialHorizon:
		case TileTypeEnum.SpecialVertical:
			return tile;
		default:
			return null;
		}
	}

	#endregion

	#region Helpers

	private int ContainerMask
	{
		get
		{
			if (_cLayerMask == 0)
			{
				_cLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.TileContainer);
			}
			return _cLayerMask;
		}
	}

	private int TileMask
	{
		get
		{
			if (_tLayerMask == 0)
			{
				_tLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.Tile);
			}
			return _tLayerMask;
		}
	}

	private int BlockerMask
	{
		get
		{
			if (_bLayerMask == 0)
			{
				_bLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.Blocker);
			}
			return _bLayerMask;
		}
	}

	/// <summary>
	/// Keeps the hit cells whose centres lie on the line from this cell in grid direction (dx, dy),
	/// measured in cells, nearest first. A ray can touch the corners of the cells beside the line;
	/// those are dropped.
	/// </summary>
	private List<TileContainerBase> CollectContainers(RaycastHit2D[] hits, int dx, int dy, Vector2 size)
	{
		List<TileContainerBase> result = new List<TileContainerBase>();
		if (hits == null)
		{
			return result;
		}

		Vector3 origin = transform.position;
		foreach (RaycastHit2D hit in hits)
		{
			if (hit.collider == null)
			{
				continue;
			}
			TileContainerBase container = hit.collider.GetComponent<TileContainerBase>();
			if (container == null || container == this || result.Contains(container))
			{
				continue;
			}

			Vector3 delta = container.transform.position - origin;
			float gx = delta.x / size.x;
			float gy = delta.y / size.y;
			bool onLine;
			if (dx == 0)
			{
				onLine = Mathf.Abs(gx) < 0.25f && gy * dy > 0.5f;
			}
			else if (dy == 0)
			{
				onLine = Mathf.Abs(gy) < 0.25f && gx * dx > 0.5f;
			}
			else
			{
				onLine = gx * dx > 0.5f && gy * dy > 0.5f && Mathf.Abs(gx * dx - gy * dy) < 0.25f;
			}

			if (onLine)
			{
				result.Add(container);
			}
		}

		result.Sort(delegate(TileContainerBase a, TileContainerBase b) {
			float da = Vector3.Distance(a.transform.position, origin);
			float db = Vector3.Distance(b.transform.position, origin);
			return da.CompareTo(db);
		});
		return result;
	}

	/// <summary>
	/// The cell if it is within one step of this one, otherwise null.
	/// </summary>
	private TileContainerBase FirstAdjacent(TileContainerBase container, Vector2 size)
	{
		if (container == null)
		{
			return null;
		}
		Vector3 delta = container.transform.position - transform.position;
		if (Mathf.Abs(delta.x / size.x) < 1.5f && Mathf.Abs(delta.y / size.y) < 1.5f)
		{
			return container;
		}
		return null;
	}

	private static Tile FindSpawner(TileContainerBase container)
	{
		foreach (Tile tile in container.GetCurrentTiles())
		{
			if (tile.tileType == TileTypeEnum.Spawner)
			{
				return tile;
			}
		}
		return null;
	}

	#endregion
}
