using UnityEngine;

/// <summary>
/// Combination set off by swapping two specials. None is the default of every tile.
/// </summary>
public enum DoubleSpecialEnum
{
	None							= 0,
	StripeMatch						= 1,
	MixedCrossMatch					= 2,
	ConvertSameColorToSpecialMatch	= 3,
	CombinationCrossMatch			= 4,
	DoubleTCrossMatch				= 5,
	ClearScreenMatch				= 6,
}
