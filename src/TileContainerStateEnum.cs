using UnityEngine;

/// <summary>
/// Whether a cell holds a settled tile. A cell starts Unfilled until a tile settles in it.
/// </summary>
public enum TileContainerStateEnum
{
	Unfilled						= 0,
	Filled							= 1,
}
