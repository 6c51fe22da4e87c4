using UnityEngine;

/// <summary>
/// Board size of a level scene: gridCoordinate.x is the number of columns and gridCoordinate.y the
/// number of rows. A GFRectGrid on the same object places the cells.
/// </summary>
public class TileGameLayout : MonoBehaviour
{
	public Vector2 gridCoordinate;
	public Vector2 levelContainerArray;
}
