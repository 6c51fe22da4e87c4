using UnityEngine;

/// <summary>
/// Board items and collect counters. Values 3 to 10 are items that drop onto the board. Names are
/// also sprite names.
/// </summary>
public enum ItemTypeEnum
{
	None					= 0,
	NULL					= 1,
	Apple					= 2,
	Carrot					= 3,
	Heart					= 4,
	SlingShot				= 5,
	Cake					= 6,
	Meteor					= 7,
	Lighting				= 8,
	BowlingBall				= 9,
	FryingPan				= 10,
	TileFire				= 11,
	TileFlower				= 12,
	TileMashroom			= 13,
	TileSun					= 14,
	TileTree				= 15,
	TileWater				= 16,
	Ice						= 17,
	Stone					= 18,
	MatchT					= 19,
	MatchSpecial			= 20,
	MatchTwoSpecial			= 21,
	MatchSpecialAndT		= 22,
	MatchTAndFive			= 23,
	MatchSpecialAndFive		= 24,
	MatchTwoFive			= 25,
}
