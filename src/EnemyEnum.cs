using UnityEngine;

/// <summary>
/// Stored as an int in Level_Config ("enemyType").
/// </summary>
public enum EnemyEnum
{
	None					= 0,
	Evilness				= 1,
	Dog						= 2,
}
