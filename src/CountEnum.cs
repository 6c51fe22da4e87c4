using UnityEngine;

/// <summary>
/// Stored as an int in Level_Config ("countType").
/// </summary>
public enum CountEnum
{
	None					= 0,
	Moves					= 1,
	Times					= 2,
}
