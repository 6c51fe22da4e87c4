using UnityEngine;

/// <summary>
/// Codes 1 to 5 are the keys of levelTarget in Level_Config.
/// </summary>
public enum ConditionEnum
{
	None					= 0,
	Moves					= 1,
	Score					= 2,
	Collect					= 3,
	DestroyIce				= 4,
	Timed					= 5,
	Special					= 6,
}
