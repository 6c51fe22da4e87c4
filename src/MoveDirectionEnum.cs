using UnityEngine;

/// <summary>
/// Axis of the player's last swap; a four made by a swap becomes a stripe along it.
/// </summary>
public enum MoveDirectionEnum
{
	Horizontal						= 0,
	Vertical						= 1,
}
