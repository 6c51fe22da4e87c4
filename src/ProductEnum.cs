/*
 * Entries 1 to 4 carry the same numbers as CoinName's coin entries.
 */
using UnityEngine;

public enum ProductEnum
{
	None						= 0,
	Coins						= 1,
	LotsOfCoins					= 2, 
	BagOfCoins					= 3, 
	ChestOfCoins				= 4,

}
