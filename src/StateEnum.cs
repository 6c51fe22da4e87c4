/*
 * Forty-eight states numbered 0 through 47 with no gaps, None being 0 and the default value.
 */
using UnityEngine;

public enum StateEnum
{
	None							=	0,
	MoveState						=	1,
	DropState						=	2,
	EmptyState						=	3,
	StationaryState					=	4,
	SwitchState						=	5,
	ColorStarDestroyState			=	6,	
	/// <summary>
	/// QuickSand entries sit at 7–8 and Spider entries at 9–12.
	/// </summary>
	QuickSandStationaryState		=	7,
	QuickSandDestroyState			=	8,
	SpiderDestroyState				=	9,
	SpiderMoveState					=	10,
	SpiderStationaryState			=	11,
	SpiderSwitchState				=	12,
	/// <summary>
	/// Every entry from 13 through 30 has a name starting with Tile.
	/// </summary>
	TileBlockerStationaryState		=	13,
	TileDestroyState				=	14,
	TileDropState					=	15,
	TileFiveDestroyState			=	16,
	TileFiveMoveState				=	17,
	TileFiveSwitchState				=	18,
	TileHorizontalSpecialDestroyState =	19,
	TileMoveState					=	20,
	TileItemDestroyState 			=	21,
	TileItemMoveState				=	22,
	TileItemStationaryState			=	23,
	TileItemSwitchState				=	24,
	TileSlideState					=	25,
	TileSpawnerStationaryState 		=	26,
	TileStationaryState				=	27,
	TileSwitchState					=	28,
	TileTDestroyState				=	29,	
	TileVerticalSpecialDestroyState	=	30,
	/// <summary>
	/// Names shared with EvilnessStateEnum carry other numbers here: Perf1State is 31 here but 7
	/// there, so a cast between the two enums does not keep the name.
	/// </summary>
	Perf1State						=	31,
	Perf2State						= 	32,
	WinState						=	33,
	Loose1State						=	34,
	Loose2State						= 	35,
	LightningState					= 	36,
	MeteorState						= 	37,
	HitState						= 	38,
	NoWayState						= 	39,
	ThrowPanState					= 	40,
	ThrowBowlingBallState			= 	41,
	ThrowCakeState					= 	42,
	ThrowSlingShotState				= 	43,
	TouchState						= 	44,
	ClappingState					= 	45,
	CheerState						= 	46,
	DepressionState					= 	47,
}
