using UnityEngine;

/// <summary>
/// Stored as an int in Level_Config ("levelType").
/// </summary>
public enum LevelEnum
{
	None					= 0,
	Battle					= 1,
	NoBattle				= 2,
}
