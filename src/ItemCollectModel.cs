using UnityEngine;

/// <summary>
/// A count of one item type, collected or to drop.
/// </summary>
[System.Serializable]
public class ItemCollectModel
{
	public ItemTypeEnum itemType;
	public int itemCount;
}
