/*
 * Serializable pair holding a gift id and the count of that gift.
 */
using UnityEngine;

[System.Serializable]
public class GiftData{
	public int giftID;
	
	public int giftCount;
}
