using UnityEngine;

/// <summary>
/// Stored as an int in the game config files ("device").
/// </summary>
public enum DeviceEnum
{
	None					= 0,
	IOS						= 1,
	Android					= 2,
}
