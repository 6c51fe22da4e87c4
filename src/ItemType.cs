using UnityEngine;

/// <summary>
/// Shop and booster items; each value is the item's id in Item_Config. CountStart is the "no item"
/// answer for an unknown id.
/// </summary>
public enum ItemType
{
	CountStart				= 0,
	EnergyBallFiveDestroyer	= 1,
	RandomDestroyer			= 2,
	RaiseTenPerDestroyer	= 3,
	Hammer					= 4,
	HorizontalMagicStick	= 5,
	VerticalMagicStick		= 6,
	CrossMagicStick			= 7,
	SwappingItem			= 8,
	FiveMoreSteps			= 9,
	FiveMoreLife			= 10,
	TwityNineMoreLife		= 11,
	ResurrectionInGame		= 12,
	Gold					= 13,
	FiveMoreTime			= 14,
}
