/*
 * Four gift states; none comes first, so an unset field is none.
 */
using UnityEngine;

public enum GetGiftEnum
{
	none,
	hasGift,
	getGift,
	unAvai,
}
