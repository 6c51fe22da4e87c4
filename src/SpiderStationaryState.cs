using UnityEngine;
using System;

/// <summary>
/// Holds a web in its cell: the cell is filled, holds this tile and is spidered, so nothing falls
/// through it, is spawned past it or is swapped into it. A web set up while waiting in the pool
/// holds no cell.
/// </summary>
[Serializable]
public class SpiderStationaryState : TileBaseState
{
	public SpiderStationaryState()
	{}

	public override void InitState()
	{
		base.InitState();
		stateName = StateEnum.SpiderStationaryState;
	}

	public override void OnEnter(object data)
	{
		if (_currentContainer == null || !tile.gameObject.activeInHierarchy)
		{
			return;
		}
		_currentContainer.currentTile = tile;
		_currentContainer.containerState = TileContainerStateEnum.Filled;
		_currentContainer.isSpidered = true;
		_currentContainer.haveStockTile = false;
		_currentContainer.triggeredToSpawn = false;
		_currentContainer.destinationMark = false;
	}
}
