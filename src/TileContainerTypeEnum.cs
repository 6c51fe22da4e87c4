using UnityEngine;

/// <summary>
/// Kind of board cell. Normal cells hold tiles; the Ground row below the board carries the columns;
/// Spawner cells above the board hold the spawner and the tiles it makes until they drop in.
/// </summary>
public enum TileContainerTypeEnum
{
	Normal							= 0,
	Ground							= 1,
	Spawner							= 2,
	Ceiling							= 3,
	Solid							= 4,
	Empty							= 5,
}
