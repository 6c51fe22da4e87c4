using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One board row for the cascade check. rowId counts from 1 at the bottom row.
/// </summary>
public class ContainerRow
{
	public int rowId;
	public List<TileContainerBase> rowContainers;
	public bool isRowStill;
	public bool isChecked;

	public ContainerRow(int rowId)
	{
		this.rowId = rowId;
		rowContainers = new List<TileContainerBase>();
	}

	/// <summary>
	/// The row is still when no tile is heading into or sliding into any of its cells, every cell
	/// that can hold a tile holds one, and every tile in it is stationary.
	/// </summary>
	public void UpdateRowState()
	{
		isRowStill = true;
		foreach (TileContainerBase container in rowContainers)
		{
			if (container.registeredTile != null || container.isBooked || container.slidingIn)
			{
				isRowStill = false;
				return;
			}

			Tile tile = container.GetCurrentTileBesideSpawner();
			if (tile == null)
			{
				if (container.containerType == TileContainerTypeEnum.Normal
				    && container.containerState == TileContainerStateEnum.Unfilled
				    && !container.isCaged
				    && !container.isObstacle
				    && !container.isSpidered
				    && !container.isIsolated)
				{
					isRowStill = false;
					return;
				}
			}
			else if (tile.currentTile != null && !tile.currentTile.TestStationaryState())
			{
				isRowStill = false;
				return;
			}
		}
	}
}
