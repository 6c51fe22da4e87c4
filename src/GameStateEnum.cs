using UnityEngine;

/// <summary>
/// Play state of a level. None is normal play: MenuPanel sets it after the level intro and after an
/// item is used, and Tile.OnDragStart starts a swap only in it.
/// </summary>
public enum GameStateEnum
{
	None							= 0,
	CanMoveTiles					= 1,
	CantMoveTiles					= 2,
	UseHammerItem					= 3,
	UseHorizontalMagicStickItem		= 4,
	UseVerticalMagicStickItem		= 5,
	UseCrossMagicStickItem			= 6,
	UseSwappingItem					= 7,
}
