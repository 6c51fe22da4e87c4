/*
 * Axis of a match's line of tiles, stored in TileMatchResult.direction.
 */
using UnityEngine;

public enum TileMatchDirection
{
	Horizontal						= 0,
	Vertical						= 1,
}
