using UnityEngine;

/// <summary>
/// How spawners pick colours. Auto is uniform; any other value uses the level's probabilities.
/// </summary>
public enum TileSpawnMethodEnum
{
	Auto							= 0,
}
