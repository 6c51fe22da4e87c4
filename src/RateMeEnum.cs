/*
 * Three values, with None at 0 as the default value.
 */
using UnityEngine;

public enum RateMeEnum
{
 	None = 0,
	AppStore = 1,
	GooglePlay = 2,
}
