/*
 * CountStart (0) and CountEnd (5) bracket the four coin entries, 1 through 4.
 */
using UnityEngine;

public enum CoinName
{
	CountStart			= 0,
	coins				= 1,
	lotsOfCoins			= 2, 
	bagOfCoins			= 3, 
	chestOfCoins		= 4,
	CountEnd			= 5,

}
