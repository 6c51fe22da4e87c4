/*
 * Three values, with None at 0 as the default value.
 */
using UnityEngine;

public enum ShopTypeEnum
{
	None					= 0,
	Item					= 1,
	Coin					= 2,
}
