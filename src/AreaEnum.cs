using UnityEngine;

/// <summary>
/// Areas "01" to "05" of AreaStars_Config.
/// </summary>
public enum AreaEnum
{
	None					= 0,
	VillageArea				= 1,
	OceanArea				= 2,
	SwampArea				= 3,
	VolcanoArea				= 4,
	MountainArea			= 5,
}
