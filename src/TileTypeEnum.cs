using UnityEngine;

/// <summary>
/// Kind of board piece. Normal is the default of a placed tile. The names are also sprite names.
/// </summary>
public enum TileTypeEnum
{
	Normal							= 0,
	Spawner							= 1,
	SpiderWeb						= 2,
	ColorStar						= 3,
	QuickSand						= 4,
	Super							= 5,
	MatchFive						= 6,
	MatchT							= 7,
	SpecialHorizon					= 8,
	SpecialVertical					= 9,
	Item							= 10,
	DoubleObstacle					= 11,
	DiscolourTile					= 12,
	TimeBonus						= 13,
	TimeBomb						= 14,
}
