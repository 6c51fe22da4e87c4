/*
 * Six values from 0 to 5 with no gaps; None is 0, the default value.
 */
using UnityEngine;

public enum StoreEnum
{
	None					= 0,
	AppStore				= 1,
	MacStore				= 2,
	GooglePlayStore			= 3,
	UnibillStore			= 4,
	TestStore				= 5,
}
