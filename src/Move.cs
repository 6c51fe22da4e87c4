using UnityEngine;

/// <summary>
/// A drop of unit cells owed to a container by sourceTile.
/// </summary>
public class Move
{
	public int unit;
	public Tile sourceTile;
}
