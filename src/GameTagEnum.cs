using UnityEngine;

/// <summary>
/// Each name is the name of a tag.
/// </summary>
public enum GameTagEnum
{
	GameManager,
	TileGameRoot,
}
