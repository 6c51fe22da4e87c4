/*
 * One saved backpack entry: an item id and its count.
 */
using System;

[Serializable]
public class ItemData
{
	public int itemID;
	public int itemCount;

	public ItemData ()
	{
	}
}
