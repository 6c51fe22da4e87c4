using UnityEngine;

/// <summary>
/// What a state does when a new state sequence arrives. Interrupt is the default.
/// </summary>
public enum InterruptLevelEnum
{
	Interrupt						= 0,
	Append							= 1,
	Ignored							= 2,
}
