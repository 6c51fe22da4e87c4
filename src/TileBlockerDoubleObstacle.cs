/*
 * Models a blocker that sits in a container over a hidden element and takes hits when orthogonal
 * neighbours are destroyed. It subscribes OnContainerNeighbourDestroied to its current container's
 * neighbour-destroyed event. It drops that subscription before dropping, sliding, moving or
 * switching, and re-adds it once stationary or shortly after a switch. The first counted hit swaps
 * the sprite. The second takes the container off the manager's obstacle list, spawns a pooled
 * normal tile of the hidden element at the same position and sends this tile to the base kill
 * state.
 */
using System.Collections;

using UnityEngine;

public class TileBlockerDoubleObstacle : TileNormal
{
	/// <summary>
	/// Set only on conversion; until then GoDelayDestroyState ignores delayed destruction.
	/// </summary>
	private bool isNormalTile;

	private TileElementEnum insideElementType;

	private tk2dSprite spriteToChange;

	private Task taskToRegisterNeighbourDestroiedEvent;

	private Task triggerDropTask;

	private Task _spawnRoutine;

	/// <summary>
	/// Starts at 3 and is decremented before the switch in GoDestroyState, so the first hit reads 2
	/// and the second 1; later hits reach 0 or less and match no case.
	/// </summary>
	private int lifeTimes = 3;

	public TileBlockerDoubleObstacle(Tile tile)
		: base(tile)
	{
		// Random.Range with int bounds excludes the upper one, so this picks enum values 1 to 5;
		// SetInsideElementType can override it.
		insideElementType = (TileElementEnum)Random.Range(1, 6);
	}

	public void SetInsideElementType(TileElementEnum elementType)
	{
		insideElementType = elementType;
	}

	protected override void InitTile()
	{
		base.InitTile();
	}

	public override void Update()
	{
		// Sprite1 is looked up once and cached, because GoDestroyState later changes it to show
		// the damaged stage.
		if (spriteToChange == null)
		{
			spriteToChange = _tile.GetTransform().FindChild("Sprite1").GetComponent<tk2dSprite>();
		}
		// Sprite1 shows the obstacle and Sprite0 the hidden element; the call after them makes
		// sure the neighbour handler is subscribed, so Update also serves as setup.
		spriteToChange.SetSprite(TileTypeEnum.DoubleObstacle.ToString());
		_tile.GetTransform().FindChild("Sprite0").GetComponent<tk2dSprite>().SetSprite(insideElementType.ToString());
		TryToAddNeighbourDestroiedEvent();
	}

	protected override void InitStates()
	{
		base.InitStates();
	}

	public void OnContainerNeighbourDestroied(TileBehaviour destroiedTile)
	{
		// Only destroyed tiles whose container is one of the four orthogonal neighbours count;
		// other double obstacles and specially destroyed tiles are ignored.
		if (!CheckIfDestroiedNeighbourTile(destroiedTile))
		{
			return;
		}
		if (destroiedTile.tileType != TileTypeEnum.DoubleObstacle && !destroiedTile.speciallyDestroied && destroiedTile != null)
		{
			GoDestroyState(null);
		}
	}

	private bool CheckIfDestroiedNeighbourTile(TileBehaviour targetTile)
	{
		TileContainerBase targetContainer = targetTile.GetCurrentContainer();
		TileContainerBase ownContainer = _tile.GetCurrentContainer();
		// Compares containers by reference against the four neighbour links; a diagonal or more
		// distant container yields false.
		return targetContainer == ownContainer.neighborUp || targetContainer == ownContainer.neighborDown || targetContainer == ownContainer.neighborLeft || targetContainer == ownContainer.neighborRight;
	}

	private void SetIsNormalTile()
	{
		isNormalTile = true;
		// The container stops counting as an obstacle once the blocker turns into a normal tile.
		if (TileGameManager.Instance.obstacleContainers.Contains(_tile.GetCurrentContainer()))
		{
			TileGameManager.Instance.obstacleContainers.Remove(_tile.GetCurrentContainer());
		}
		ConvertToNormalTile();
	}

	public override void GoStationaryState(object data)
	{
		if (stateMachine.currentState != tileStationaryState)
		{
			TryToAddNeighbourDestroiedEvent();
			stateMachine.GoToState(tileStationaryState, data);
		}
	}

	public override void GoDropState(object data)
	{
		// Unsubscribing before leaving keeps the handler from reacting to neighbours of the
		// container the tile is leaving.
		TryToRemoveNeighbourDestroiedEvent();
		stateMachine.GoToState(dropState, data);
	}

	public override void GoSlideState(object data)
	{
		TryToRemoveNeighbourDestroiedEvent();
		stateMachine.GoToState(slideState, data);
	}

	public override void GoMoveState(object data)
	{
		if (stateMachine.currentState != moveState && stateMachine.currentState != switchState)
		{
			TryToRemoveNeighbourDestroiedEvent();
			stateMachine.GoToState(moveState, data);
		}
	}

	public override void GoSwitchState(object data)
	{
		if (stateMachine.currentState != switchState && stateMachine.currentState != moveState)
		{
			TryToRemoveNeighbourDestroiedEvent();
			stateMachine.GoToState(switchState, data);
			// The handler is re-added by a delayed routine after 70% of the swap time; with
			// tileSwapSpeed 0.5 that is 0.35 s, on whatever container the tile holds by then.
			taskToRegisterNeighbourDestroiedEvent = new Task(RegisterNeighbourEventRoutine(), true);
		}
	}

	private IEnumerator RegisterNeighbourEventRoutine()
	{
		yield return new WaitForSeconds(_tile.configData.tileSwapSpeed * 0.7f);
		TryToAddNeighbourDestroiedEvent();
	}

	private void TryToAddNeighbourDestroiedEvent()
	{
		// The registration check keeps the handler from being subscribed twice; a double
		// subscription would run OnContainerNeighbourDestroied twice per event and spend two lives
		// on one neighbour.
		if (!_tile.GetCurrentContainer().IsOnTileNeighbourDestroiedEventRegistered(OnContainerNeighbourDestroied))
		{
			_tile.GetCurrentContainer().OnTileNeighbourDestroiedEvent += OnContainerNeighbourDestroied;
		}
	}

	private void TryToRemoveNeighbourDestroiedEvent()
	{
		if (_tile.GetCurrentContainer().IsOnTileNeighbourDestroiedEventRegistered(OnContainerNeighbourDestroied))
		{
			_tile.GetCurrentContainer().OnTileNeighbourDestroiedEvent -= OnContainerNeighbourDestroied;
		}
	}

	public override void GoKillState(object data)
	{
		if (stateMachine.currentState != killState)
		{
			stateMachine.GoToState(killState, data);
		}
	}

	private IEnumerator TriggerDropRoutine()
	{
		yield return new WaitForEndOfFrame();
		ObstacleTriggerToSpawnAll();
	}

	public override void GoDestroyState(object data)
	{
		// Trace: lifeTimes 3 to 2 shows the DoubleObstacleOne sprite; 2 to 1 converts to a normal
		// tile and calls the base kill transition rather than this class's GoKillState.
		lifeTimes--;
		switch (lifeTimes)
		{
		case 2:
			spriteToChange.SetSprite("DoubleObstacleOne");
			break;
		case 1:
			SetIsNormalTile();
			base.GoKillState(data);
			break;
		}
	}

	public override void GoDelayDestroyState(object data)
	{
		// Before conversion delayed destruction is ignored; hits arrive only through
		// GoDestroyState.
		if (isNormalTile)
		{
			base.GoDelayDestroyState(data);
		}
	}

	private void ConvertToNormalTile()
	{
		Vector3 position = _tile.GetPosition();
		Transform tilePrefab = AssetLibrary.Instance.GetTilePrefab();
		// The replacement comes from the object pool at this tile's position; its setup is
		// finished in SpawnRoutine.
		GameObject spawned = ObjectPoolManager.Spawn(tilePrefab, position, Quaternion.identity);
		_spawnRoutine = new Task(SpawnRoutine(spawned), true);
	}

	private IEnumerator SpawnRoutine(GameObject obj)
	{
		// The element is read before the first yield, so the new tile gets the hidden element as
		// it was when conversion began.
		TileElementEnum tileType = insideElementType;
		yield return null;
		Tile newTile = obj.GetComponent<Tile>();
		// Every state flag is reset because a pooled object can carry values from its earlier use.
		newTile.newlySpawned = false;
		newTile.doubleSpecialType = DoubleSpecialEnum.None;
		newTile.matchResult.matchType = TileMatchType.NoMatch;
		newTile.speciallyDestroied = false;
		newTile.manuallyMerged = false;
		newTile.convertedByItem = false;
		newTile.newlyConverted = false;
		newTile.isBookedForConvert = false;
		newTile.isBookedForSlide = false;
		newTile.isBlocked = false;
		newTile.tileType = TileTypeEnum.Normal;
		newTile.tileElementType = tileType;
		newTile.SetNormalTileItemType(tileType);
		newTile.Mute(false);
		// Random.Range(0, 1000) gives a name from 0 to 999, so names can repeat.
		newTile.name = Random.Range(0, 1000).ToString();
		newTile.GetTransform().parent = TileGameManager.Instance.tileGroupTransform;
		// Adding to activeTiles and entering the stationary state hands the new tile to the
		// manager like any other tile.
		TileGameManager.Instance.activeTiles.Add(newTile);
		newTile.GoStationaryState();
		yield return null;
	}

	protected void ObstacleTriggerToSpawnAll()
	{
		// Nudges spawners for the column below this tile; it returns early when the container has
		// no spawner, when something caps the column above, or when there are no downward
		// containers.
		TileContainerBase currentContainer = _tile.GetCurrentContainer();
		if (currentContainer.currentSpawner == null)
		{
			return;
		}
		if (HaveCapInColumn(currentContainer))
		{
			return;
		}
		TileContainerBase[] downwardContainers = currentContainer.downwardContainers;
		if (downwardContainers == null || downwardContainers.Length <= 0)
		{
			return;
		}
		foreach (TileContainerBase container in downwardContainers)
		{
			// The walk stops at the first solid, caged or obstacle container, since nothing can
			// fall past it; non-normal containers are skipped but do not stop it.
			if (container.containerType == TileContainerTypeEnum.Solid || container.isCaged || container.isObstacle)
			{
				break;
			}
			if (container.containerType != TileContainerTypeEnum.Normal)
			{
				continue;
			}
			if (container.containerState == TileContainerStateEnum.Unfilled)
			{
				// An empty unfilled container asks its spawner for a tile once; triggeredToSpawn
				// keeps a later pass from spawning again.
				if (container.registeredTile == null && !container.triggeredToSpawn)
				{
					container.currentSpawner.OnContainerTileDestroy(container);
					container.triggeredToSpawn = true;
				}
				continue;
			}
			Tile besideTile = container.GetCurrentTileBesideSpawner();
			// A filled container is also triggered when the tile beside the spawner is an ordinary
			// tile already in its destroy state and no tile is registered there.
			if (besideTile != null && besideTile.currentTile != null && besideTile.tileType != TileTypeEnum.DoubleObstacle && besideTile.tileType != TileTypeEnum.ColorStar && besideTile.tileType != TileTypeEnum.QuickSand && besideTile.tileType != TileTypeEnum.SpiderWeb && besideTile.currentTile.TestDestroyState() && container.registeredTile == null && !container.triggeredToSpawn)
			{
				container.currentSpawner.OnContainerTileDestroy(container);
				container.triggeredToSpawn = true;
			}
		}
	}

	public bool HaveCapInColumn(TileContainerBase curContainer)
	{
		bool result = false;
		// Any capping container above gives true; an empty upward list gives false.
		foreach (TileContainerBase container in curContainer.upwardContainers)
		{
			if (container.isObstacle || container.containerType == TileContainerTypeEnum.Solid || container.isSpidered || container.isCaged)
			{
				result = true;
				break;
			}
		}
		return result;
	}
}
