/*
 * Models a quicksand blocker that never moves and is cleared by one qualifying neighbour
 * destruction. Update draws the sprite, runs InitTile and enters the stationary state. InitTile
 * registers the tile with the manager's quicksand and obstacle lists and subscribes to the
 * container's neighbour-destroyed event. Destroy undoes those registrations and enters the destroy
 * state, whether reached from a neighbour or from GoDestroyState. Drop, slide, move, switch, kill
 * and delayed-destroy requests are ignored.
 */
using System.Collections.Generic;

using UnityEngine;

public class TileBlockerQuickSand : TileBase
{
	private int _durability;

	/// <summary>
	/// Cached in InitTile so Destroy unsubscribes from the same container it subscribed to.
	/// </summary>
	private TileContainerBase _currentContainer;

	private List<TileContainerBase> _sandSlots;

	public TileBlockerQuickSand(Tile tile)
	{
		_tile = tile;
		_durability = _tile.durability;
		// The tile's own state machine is shared; only the two quicksand states are added to it.
		stateMachine = tile.stateMachine;
		InitStates();
	}

	public override bool TestStationaryState()
	{
		bool result = false;
		if (stateMachine.currentState == quickSandStationaryState)
		{
			result = true;
		}
		return result;
	}

	public override bool TestDestroyState()
	{
		bool result = false;
		if (stateMachine.currentState == quickSandDestroyState)
		{
			result = true;
		}
		return result;
	}

	public override void Refresh()
	{
		_tile.SetElementType(TileElementEnum.None);
		InitTile();
	}

	public override void Update()
	{
		_tile.tileSprite.SetSprite(TileTypeEnum.QuickSand.ToString());
		InitTile();
		GoStationaryState(null);
	}

	protected override void InitTile()
	{
		_currentContainer = _tile.GetCurrentContainer();
		TileGameManager.Instance.AddQuickSand(_tile);
		// Checked before adding so repeated InitTile calls, from Update and Refresh, add the
		// container and the handler only once.
		if (!TileGameManager.Instance.obstacleContainers.Contains(_tile.GetCurrentContainer()))
		{
			TileGameManager.Instance.obstacleContainers.Add(_tile.GetCurrentContainer());
		}
		if (!_currentContainer.IsOnTileNeighbourDestroiedEventRegistered(OnContainerNeighbourDestroied))
		{
			_currentContainer.OnTileNeighbourDestroiedEvent += OnContainerNeighbourDestroied;
		}
	}

	protected override void InitStates()
	{
		quickSandStationaryState = new QuickSandStationaryState();
		quickSandDestroyState = new QuickSandDestroyState();
		stateMachine.AddState(quickSandStationaryState);
		stateMachine.AddState(quickSandDestroyState);
	}

	public void OnContainerNeighbourDestroied(TileBehaviour destroiedTile)
	{
		// Quicksand neighbours, specially destroyed tiles and tiles converted by an item do not
		// clear it.
		if (destroiedTile.tileType != TileTypeEnum.QuickSand && !destroiedTile.speciallyDestroied && destroiedTile != null && !destroiedTile.convertedByItem)
		{
			Destroy();
		}
	}

	public override void GoStationaryState(object data)
	{
		if (stateMachine.currentState != quickSandStationaryState)
		{
			stateMachine.GoToState(quickSandStationaryState, data);
		}
	}

	public override void GoDropState(object data)
	{
	}

	public override void GoSlideState(object data)
	{
	}

	public override void GoMoveState(object data)
	{
	}

	public override void GoSwitchState(object data)
	{
	}

	public override void GoKillState(object data)
	{
	}

	public override void GoDestroyState(object data)
	{
		Destroy();
	}

	private void Destroy()
	{
		TileGameManager.Instance.RemoveQuickSand(_tile);
		if (TileGameManager.Instance.obstacleContainers.Contains(_tile.GetCurrentContainer()))
		{
			TileGameManager.Instance.obstacleContainers.Remove(_tile.GetCurrentContainer());
		}
		_currentContainer.OnTileNeighbourDestroiedEvent -= OnContainerNeighbourDestroied;
		// Guarding on the current state keeps a second call from re-entering the destroy state.
		if (stateMachine.currentState != quickSandDestroyState)
		{
			stateMachine.GoToState(quickSandDestroyState, null);
		}
	}

	public override void GoDelayDestroyState(object data)
	{
	}
}
