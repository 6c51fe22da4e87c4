using UnityEngine;

/// <summary>
/// Pink comes first, so an unset field is pink.
/// </summary>
public enum FontColorEnum
{
	Pink,
	Blue,
	Brown,
	Green,
	LightBrown,
	Black,
}
