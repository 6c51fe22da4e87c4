/*
 * Eleven entries numbered 0 to 10 without gaps; PlayerInfo, at 0, is the default value.
 */
using UnityEngine;

public enum FileEnum
{
	PlayerInfo					= 0,
	CommonInfo 					= 1,
	LevelInfoRequest			= 2,
	ConsumptionRequest			= 3,
	ReChargeRequest				= 4,
	AddCoinsRequest				= 5,
	AreaLockRequest				= 6,
	EnergyRequest				= 7,
	EnergyTimeRequest			= 8,
	ToolsRequest				= 9,
	DeleteUserRequest			= 10,	
}
