using UnityEngine;

/// <summary>
/// Data handed to a tile state when it is entered; each state reads the fields it needs.
/// </summary>
public class TileStateData
{
	public Gesture gesture;
	public Vector3 targetPosition;
	public TileBehaviour sourceTile;
	public TileBehaviour switchTile;
	public TileContainerBase targetContainer;
	public TileTypeEnum tileType;
	public ItemTypeEnum itemType;
	public int score;
	public GameObject obj;
	public tk2dTextMesh label;
}
