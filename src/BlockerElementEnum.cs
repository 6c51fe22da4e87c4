using UnityEngine;

/// <summary>
/// Colour star sprite names, one per colour in TileElementEnum order.
/// </summary>
public enum BlockerElementEnum
{
	StartFire						= 0,
	StartFlower						= 1,
	StartMashroom					= 2,
	StartSun						= 3,
	StartTree						= 4,
	StartWater						= 5,
}
