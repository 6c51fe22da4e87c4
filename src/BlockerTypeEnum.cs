using UnityEngine;

/// <summary>
/// Kind of cell blocker. None is the default of a placed blocker. The names are also sprite names.
/// </summary>
public enum BlockerTypeEnum
{
	None							= 0,
	Ice								= 1,
	HeavyIce						= 2,
	CrackedStone					= 3,
	Stone							= 4,
	SpecialStone					= 5,
	Cage							= 6,
	EvilEye							= 7,
	ColorStar						= 8,
	QuickSand						= 9,
	SpiderWeb						= 10,
}
