/*
 * Manages dropping for one column of the board, anchored on the ground container it sits on.
 * DropEvaluate only raises a flag. Update then runs MatchAndTriggerDrop on two frames in a row;
 * each run picks the first free, unfilled normal container and uses upward raycasts to book a tile
 * above it and send that tile into its drop state. Each booking pass raises
 * startDropEvaluatePostCheck, which arms a 0.3 s delayed post-check on the next frame. Once the
 * game and column are idle, that check tells empty containers with nothing falling into them to
 * spawn. Awake must run before Start, because Start reads the ground container's upward
 * containers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Column : MonoBehaviour 
{
	/// <summary>
	/// Candidate tiles rebuilt by Match_AndTriggerDrop: at most one top tile per container, taken
	/// from the front as empty containers are filled.
	/// </summary>
	private List<Tile> _columnTilesList;
	private Transform _transform;
	private int _tLayerMask;
	
	public bool changed;
	private List<Tile> _columnTiles = new List<Tile>();
	private int _columnContainersCount;
	private TileContainerBase[] _columnContainersArray;
	private TileContainerBase _groundContainer;
	private int _cLayerMask;
	private bool checking;
	/// <summary>
	/// Recomputed at the start of every Update. It is false while a global busy flag is set or
	/// while any container in the column still has a tile registered to land in it.
	/// </summary>
	public bool isColumnStill;
	

	/// <summary>
	/// Armed by DropEvaluatePostCheck and cleared only when DoDropEvaluatePostCheck actually gets
	/// to run its check.
	/// </summary>
	private bool needDropEvaluatePostCheck;
	/// <summary>
	/// Countdown in seconds. A negative value is raised by Time.deltaTime each frame, and the
	/// post-check may run only once it reaches zero or above.
	/// </summary>
	private float accPostCheckDelay;
	#region Unity Events
	
	/// <summary>
	/// Set by DropEvaluate and read by Update, so drop matching happens on a later frame rather
	/// than inside the caller.
	/// </summary>
	private bool startMatchAndTriggerDrop;
	/// <summary>
	/// Extra frames to repeat MatchAndTriggerDrop. With the value 1 set by DropEvaluate, Update
	/// runs it on frame one (1 becomes 0) and again on frame two (0, so the flag clears): two
	/// passes in all.
	/// </summary>
	private int matchCountDownFrame = 1;

	//Init
	protected void Awake()
	{
		// Runs in Awake so that _groundContainer exists and points back at this column before any
		// Start reads it.
		InitManager();
	}
	protected void Start()
	{
		_transform = transform;
		_tLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.Tile);
		_cLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.TileContainer);
		// The column's containers are those the ground container lists as upward. Their array
		// order decides which empty container MatchAndTriggerDrop serves first.
		_columnContainersArray = _groundContainer.upwardContainers;
		_columnContainersCount = _columnContainersArray.Length;
	}
	#endregion
	
	#region Class Private Functions
	/// <summary>
	/// Initializes the manager.
	/// </summary>
	private void InitManager()
	{
		_columnTilesList = new List<Tile>();
		_groundContainer = GetComponent<TileContainerBase>();
		_groundContainer.column = this;
	}
	#endregion
	public void OnTileDestroied(TileBehaviour Tile)
	{
		
	}
	
	public void DropEvaluate()
	{
		// Resetting the countdown on every call means a call made during a pass restarts the
		// two-frame sequence.
		matchCountDownFrame = 1;
		startMatchAndTriggerDrop = true;
	}
	
	/// <summary>
	/// Raised by each booking pass and consumed by the next Update, which turns it into a delayed
	/// post-check.
	/// </summary>
	bool startDropEvaluatePostCheck;
	void TriggerAboveTileToDrop(TileContainerBase container)
	{
		// Two 30-unit upward rays start from the same point, one on the tile layer and one on the
		// container layer, to collect the tiles and containers above this container.
		RaycastHit2D[] hitAll = Physics2D.RaycastAll(container.GetPosition(), Vector2.up, 30, _tLayerMask);
		RaycastHit2D[] hitAllC = Physics2D.RaycastAll(container.GetPosition(), Vector2.up, 30, _cLayerMask);
		
		List<Tile> upwardTiles = new List<Tile>();
		List<TileContainerBase> upwardContainers = new List<TileContainerBase>();
		foreach (var hit in hitAll)
		{
			Tile tile = hit.collider.GetComponent<Tile>();
			if (tile != null) {
				// Only tiles that are idle and free to move qualify, and a tile already listed is
				// skipped. isDroping is cleared so each qualifying tile can be booked afresh in
				// this pass.
				if (! tile.currentTile.TestSlideState () &&
					! tile.currentTile.TestDestroyState () &&
					! tile.isCaged && 
					! tile.tileType.Equals(TileTypeEnum.ColorStar) &&
					! tile.tileType.Equals(TileTypeEnum.SpiderWeb) &&
					! tile.tileType.Equals(TileTypeEnum.QuickSand) &&
					! upwardTiles.Contains (tile)) {
					upwardTiles.Add (tile);
					tile.isDroping = false;
				}
			}
		}
		foreach (var hit in hitAllC)
		{
			TileContainerBase containerBase = hit.collider.GetComponent<TileContainerBase>();
			if (containerBase != null){
				if (! upwardContainers.Contains(containerBase))
					upwardContainers.Add (containerBase);
				// Bookings are cleared for every container hit, even those that will not be
				// rebooked, so stale bookings from earlier passes do not survive.
				containerBase.isBooked = false;
			}
		}
		
		foreach (var containerBase in upwardContainers)
		{
			bool isObstacleInBetween = false;
			if (! containerBase.isCaged &&
				! containerBase.isObstacle &&
				! containerBase.isSpidered && 
				! containerBase.slidingIn && 
				containerBase.containerType == TileContainerTypeEnum.Normal) {
				// Each open normal container takes the first tile, in raycast order, that has a
				// clear path to it and is not already dropping. Setting isDroping stops the same
				// tile from being given to a second container.
				foreach (var tile in upwardTiles) {
					isObstacleInBetween = TestObstacleInBetween (containerBase, tile);
					if (! isObstacleInBetween && ! tile.isDroping && ! tile.currentTile.TestSlideState()) {
						containerBase.registeredTile = tile;
						containerBase.isBooked = true;
						tile.isDroping = true;
						tile.targetContainer = containerBase;
						var newTileStateData = new TileStateData ();
						newTileStateData.targetContainer = containerBase;
						tile.GoDropState (newTileStateData);
						break;
					}
				}
			}
		}
		startDropEvaluatePostCheck = true;
	}
	
	void MatchAndTriggerDrop()
	{
		// Only the first matching container is served per call; later empty containers wait for
		// further passes.
		foreach(TileContainerBase container in _columnContainersArray)
		{
			if (container.containerType == TileContainerTypeEnum.Normal &&
				! container.isCaged &&
				! container.isSpidered && 
				! container.isObstacle &&
				container.containerState == TileContainerStateEnum.Unfilled) {
				TriggerAboveTileToDrop (container);
				return;
			}	
		}
	}
	
	/// <summary>
	/// Gathers tiles above this column's origin that are neither being destroyed nor sliding.
	/// </summary>
	private List<Tile> GetVerticalTiles()
	{
		List<Tile> tiles = new List<Tile>();
		RaycastHit2D[] hitAll = Physics2D . RaycastAll ( _transform.position, Vector2.up, 30 , _tLayerMask ); 
		foreach ( var hit in hitAll )
		{
			Tile tile = hit . collider . GetComponent < Tile > ();
			if ( tile != null )
			{
				if( ! tile.currentTile.TestDestroyState()
				   &&( ! tile.currentTile.TestSlideState() ))
					tiles.Add( tile );
			}
		}
		
		return  tiles ;
	
	}
	

	/// <summary>
	/// Two-pass booking. The first pass keeps one tile per container and lists those free to fall;
	/// the second walks the containers again and hands the front candidate to each empty one.
	/// </summary>
	private void Match_AndTriggerDrop()
	{
		_columnTilesList.Clear();
		foreach (TileContainerBase container in _columnContainersArray)
		{
			// Bookings made by a slide are left untouched; all others are reset before rebooking.
			if(! container.isBookedBySlide)
			{
				container.isBooked = false;
				container.registeredTile = null;
			}
			List<Tile> tiles = container.GetCurrentTiles();
			if(tiles != null && tiles.Count > 0)
			{
				// Where a container holds several tiles, all but the last in its list are faded
				// out, so exactly one remains.
				while(tiles.Count > 1)
				{
					Tile tile = tiles[0];
					tiles.RemoveAt(0);
					tile.FadeOutTile(0.1f);
				}
				Tile firstTile = tiles[0];
				if(firstTile != null && firstTile.currentTile != null
					&& firstTile.tileType != TileTypeEnum.ColorStar
				   && firstTile.tileType != TileTypeEnum.QuickSand
				   && firstTile.tileType != TileTypeEnum.SpiderWeb
				   && ! firstTile.isBookedForSlide && ! container.isCaged && ! container.isSpidered &&
				   ! firstTile.currentTile.TestDestroyState() &&
					! firstTile.currentTile.TestSlideState () && ! container.isObstacle)
					_columnTilesList.Add(firstTile);
			}
		}
		
		foreach(TileContainerBase container in _columnContainersArray)
		{
			if(container.containerType == TileContainerTypeEnum.Normal || 
				container.containerType == TileContainerTypeEnum.Spawner)
			{
				if(! container.isCaged && ! container.isObstacle && ! container.isSpidered)
				{
					if(container.containerState == TileContainerStateEnum.Filled)
					{
						Tile filledTile = container.GetCurrentTileBesideSpawner();
						// A tile that already rests in a filled container is removed from the
						// candidates, so it is never sent to another container.
						if(filledTile != null && _columnTilesList.Contains(filledTile))
						{
							_columnTilesList.Remove(filledTile);
						}
					}
					else
					{
						if(_columnTilesList.Count > 0)
						{
							Tile secondTile = _columnTilesList[0];
							// If the path is blocked, the candidate stays at the front and the
							// next empty container tries it.
							bool isObstacleInBetween = TestObstacleInBetween(container, secondTile);
							if(! isObstacleInBetween){
								_columnTilesList.RemoveAt(0);
								container.registeredTile = secondTile;
								container.isBooked = true;
								secondTile.targetContainer = container;
								var newTileStateData = new TileStateData();
								newTileStateData.targetContainer = container;
								secondTile.GoDropState(newTileStateData);
							}
						}
					}
				}
			}
		}
		startDropEvaluatePostCheck = true;
	}
	
	void DropEvaluatePostCheck()
	{
		needDropEvaluatePostCheck = true;
		// Re-arming resets the wait to 0.3 s, so a burst of passes yields a single check 0.3 s
		// after the last one.
		accPostCheckDelay = -0.3f;
	}
	
	bool DoDropEvaluatePostCheck()
	{
		// Any global busy flag, or a column still waiting for landings, postpones the check;
		// Update then retries every 0.1 s.
		if(TileGameManager.Instance.destroying 
			||! isColumnStill 
			|| TileGameManager.Instance.isDroping 
			|| TileGameManager.Instance.isSliding
			|| TileGameManager.Instance.inMoveState
			|| TileGameManager.Instance.leftOverMerging
			|| TileGameManager.Instance.isDoubleSpecial
		   	|| TileGameManager.Instance.quickSandInfecting)
		    return false;
		PostCheckEmptyContainer();
		return true;
	}
	
	void PostCheckEmptyContainer()
	{
		foreach(TileContainerBase container in _columnContainersArray)
		{	
			// Spawns only into normal containers that are empty and have nothing booked,
			// registered, sliding in, just destroyed or beside a spawner.
			if(container.containerState == TileContainerStateEnum.Unfilled
				&& container.containerType == TileContainerTypeEnum.Normal
				&& ! container.isBooked
				&& container.registeredTile == null
				&& ! container.slidingIn
				&& ! container.isIsolated
				&& ! container.tileJustDestroiedMark
				&& container.GetCurrentTileBesideSpawner() == null)
			{
				container.TriggerSpawnAndDropEvaluate();
			}
		}
	}
	
	
	
	
	#region Test

	bool TestObstacleInBetween(TileContainerBase testContainer, Tile testTile)
	{
		bool obstacleInBetween = false;
		Vector3 containerLocalPosition = testContainer.GetPosition();
		Vector3 tileLocalPosition = testTile.GetPosition();
		TileContainerBase currentContainer = testTile.GetCurrentContainer(); 
		// Containers crossed by the segment between the target and the tile are tested, except the
		// target itself and the container the tile currently sits in.
		RaycastHit2D[] hitAll = Physics2D.LinecastAll(containerLocalPosition, tileLocalPosition, _cLayerMask);
		if(hitAll != null && hitAll.Length > 0)
		{
			foreach(var hit in hitAll)
			{
				TileContainerBase container = hit.collider.GetComponent<TileContainerBase>();
				if(container != testContainer && container != currentContainer)
				{
					if(container.containerType == TileContainerTypeEnum.Solid
						|| container.containerType == TileContainerTypeEnum.Ground
						|| container.isCaged
						|| container.isSpidered
						|| container.isObstacle)
					{
						obstacleInBetween = true;
						break;
					}
				}
			}
		}
		return obstacleInBetween;
	}
	
	void UpdateColmunStill()
	{
		isColumnStill = true;
		if(TileGameManager.Instance.destroying || TileGameManager.Instance.inMoveState || TileGameManager.Instance.leftOverMerging || TileGameManager.Instance.isDoubleSpecial || TileGameManager.Instance.quickSandInfecting)
		{
			isColumnStill = false;
			return;
		}
		// Any registered tile means a drop into this column is still under way.
		for(int i = 0; i < _columnContainersCount; ++i)
		{
			if(_columnContainersArray[i].registeredTile != null)
			{
				isColumnStill = false;
				return;
			}
		}
	}
	#endregion
	
	#region Unity Update
	// Update is called once per frame
	void Update () 
	{
		UpdateColmunStill();
		// The delay is advanced and checked before startDropEvaluatePostCheck arms it. A pass made
		// in frame N therefore arms the check in frame N+1, and the 0.3 s starts counting from
		// there.
		if(accPostCheckDelay < 0)
		{
			accPostCheckDelay += Time.deltaTime;	
		}
		if(needDropEvaluatePostCheck)
		{
			if(accPostCheckDelay >= 0)
			{
				if(DoDropEvaluatePostCheck())
				{
					needDropEvaluatePostCheck = false;
				}
				else
				{
					// Still busy, so wait 0.1 s before asking again.
					accPostCheckDelay = - 0.1f;
				}
			}
		}
		if(startDropEvaluatePostCheck)
		{
			DropEvaluatePostCheck();
			startDropEvaluatePostCheck = false;
		}
		if(startMatchAndTriggerDrop)
		{
			MatchAndTriggerDrop();
			if(matchCountDownFrame <= 0)
			{
				startMatchAndTriggerDrop = false;
			}
			else
			{
				matchCountDownFrame -= 1;
			}
		}
	}
	#endregion
}
