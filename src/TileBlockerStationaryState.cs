using UnityEngine;
using System;

/// <summary>
/// Holds a blocker tile (a colour star) in its cell for good: the cell is filled, holds this tile
/// and is an obstacle that nothing falls through or is spawned past.
/// </summary>
[Serializable]
public class TileBlockerStationaryState : TileBaseState
{
	public TileBlockerStationaryState()
	{}

	public override void InitState()
	{
		base.InitState();
		stateName = StateEnum.TileBlockerStationaryState;
	}

	/// <summary>
	/// A star set up while waiting in the pool is left out: it holds no cell.
	/// </summary>
	public override void OnEnter(object data)
	{
		if (_currentContainer == null || !tile.gameObject.activeInHierarchy)
		{
			return;
		}
		_currentContainer.currentTile = tile;
		_currentContainer.containerState = TileContainerStateEnum.Filled;
		_currentContainer.isObstacle = true;
		_currentContainer.haveStockTile = false;
		_currentContainer.triggeredToSpawn = false;
		_currentContainer.destinationMark = false;
	}

	public override void OnExit()
	{
		if (_currentContainer != null && _currentContainer.currentTile == tile)
		{
			_currentContainer.currentTile = null;
		}
	}
}
