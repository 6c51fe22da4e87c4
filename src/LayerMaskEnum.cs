using UnityEngine;

/// <summary>
/// Each name is the name of a layer.
/// </summary>
public enum LayerMaskEnum
{
	UI,
	Tile,
	TileContainer,
	Blocker,
	GuideMask,
}
