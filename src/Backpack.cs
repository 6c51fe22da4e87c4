/*
 * Keeps the player's items and coin balance, and saves every change under the current account in
 * the player-info file, using the keys "Item" and "Coin". The item list is stored as one string of
 * id_count pairs joined by commas. ItemToString writes that string, StringToItem reads it back,
 * and InitBackpack turns each id into an item through the game's item system. The constructor
 * leaves the backpack empty, and Deserialize fills it from saved data or from a default set. While
 * the account is an empty string, nothing is saved and no tools request is sent.
 */
using FunctionLib_DataStruct;

using UniShare.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Backpack
{
	/// <summary>
	/// A stackable item takes one entry per type. A non-stackable item takes one entry per unit,
	/// and AddItem can store the same instance several times.
	/// </summary>
	private List<Item> items;
	private int size;//can be item type count
	
	private int _coin;

	public Backpack ()
	{
		items = new List<Item> ();
		size = 100;
	}

	/// <summary>
	/// Sets the balance outright, which is how CheckBackpack loads it, then saves it and refreshes
	/// the coin label.
	/// </summary>
	public void InitCoin (int count)
	{
		_coin = count;
		if (ConnectionManager.Instance.Account != string.Empty)
		{
			EasySaveManager.SaveInt (_coin, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Coin");
		}
		NotifyUtil.SendNotifyToUI (UIMessageEnum.OnUpdateCoinLabel);
	}

	//each time add an coin sent this Notify
	public void AddCoin (int count)
	{	
		_coin += count;
		if (ConnectionManager.Instance.Account != string.Empty)
		{
			EasySaveManager.SaveInt (_coin, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Coin");
		}
		NotifyUtil.SendNotifyToUI (UIMessageEnum.OnUpdateCoinLabel);
	}

	/// <summary>
	/// Counts of zero or less are ignored, and the balance stops at zero: 10 minus 15 leaves 0. It
	/// saves but sends no coin-label notification.
	/// </summary>
	public void RemoveCoin (int count)
	{
		if (count <= 0)
		{
			return;
		}

		_coin -= count;
		if (_coin < 0)
		{
			_coin = 0;
		}
		if (ConnectionManager.Instance.Account != string.Empty)
		{
			EasySaveManager.SaveInt (_coin, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Coin");
		}
	}

	
	public int GetAllCoin ()
	{
		return _coin;
	}

	/// <summary>
	/// Stackable items are rebuilt with a saved count that replaces rather than adds to an existing
	/// stack; other items are rebuilt as one entry each.
	/// </summary>
	private void InitBackpack (List<ItemData> dataList)
	{
		// New entries are appended to the current list, which is not cleared first.
		foreach (ItemData idata in dataList)
		{
			Item item = new Item ();
			ItemType type = GameManager.Instance ().ItemSystem.GetItemTypeByID (idata.itemID);
			ItemProperty itemProperty = GameManager.Instance ().ItemSystem.GetItemDataByType (type);
			item.InitItemProperty (itemProperty);
			if (item.IsOverlapping)
			{
				Item overlappingItem = FindItem (item.Type);
				if (overlappingItem != null)
				{
					overlappingItem.OverlappingCount = idata.itemCount;
				}
				else
				{
					if (HasEnoughSpace ())
					{
						item.OverlappingCount = idata.itemCount;
						items.Add (item);
					}
				}
			}
			else if (HasEnoughSpace ())
			{
				item.OverlappingCount = idata.itemCount;
				items.Add (item);
			}
		}
		string temp = ItemToString (items);
		if (ConnectionManager.Instance.Account != string.Empty)
		{
			EasySaveManager.SaveString (temp, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Item");
		}
	}

	/// <summary>
	/// For a stackable item, count goes onto an existing entry of the same type; if there is none,
	/// count is added to the passed item's own OverlappingCount before that item is stored. A
	/// non-stackable item is stored count times as the same instance, with a space check before
	/// each add.
	/// </summary>
	public void AddItem (Item item, int count = 1)
	{
		if (item.IsOverlapping)
		{
			Item overlappingItem = FindItem (item.Type);
			if (overlappingItem != null)
			{
				overlappingItem.OverlappingCount += count;
			}
			else
			{
				if (HasEnoughSpace ())
				{
					item.OverlappingCount += count;
					items.Add (item);
				}
			}
		}
		else
		{
			for (int i = 0; i < count; i ++)
			{
				if (HasEnoughSpace ())
				{
					items.Add (item);
				}
			}
		}
		// The consumption request carries the requested count whether or not space was found, and
		// whether or not an account is set.
		Dictionary<string, string> parameter = new Dictionary<string, string> ();
		parameter.Add ("tool_id", item.Id.ToString());
		parameter.Add ("tool_num", count.ToString());
		ConnectionManager.Instance.SentConsumptionRequest(parameter);


		// The tools request carries the whole serialized backpack, not only the change.
		string temp = ItemToString (items);
		if (ConnectionManager.Instance.Account != string.Empty)
		{
					EasySaveManager.SaveString (temp, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Item");
					Dictionary<string, string> parameter2 = new Dictionary<string, string> ();
					parameter2.Add ("tools", temp);
					ConnectionManager.Instance.SentToolsRequest(parameter2);
		}
	}

	public void RemoveItem (ItemType type, int count = 1)
	{
		// A matching stack loses the full count and is dropped at zero or below; single entries
		// are removed one per count.
		for (int i = count, m = 0; m < items.Count && i > 0; m ++)
		{
			// i counts the single entries still to remove. With three non-stacking Hammer entries
			// and count 2, the first two are removed and the third stays.
			if (items [m].Type == type)
			{
				if (items [m].IsOverlapping)
				{
					// The full count comes off the first matching stack: a stack of 2 with count 3
					// drops to -1 and is removed. The method returns after that one stack.
					items [m].OverlappingCount -= count;
					if (items [m].OverlappingCount <= 0)
					{
						items.RemoveAt (m);
					}
					string temp = ItemToString (items);
					if (ConnectionManager.Instance.Account != string.Empty)
					{
						EasySaveManager.SaveString (temp, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Item");
						Dictionary<string, string> parameter = new Dictionary<string, string> ();
						parameter.Add ("tools", temp);
						ConnectionManager.Instance.SentToolsRequest(parameter);
					}
					return;
				}
				else
				{
					items.RemoveAt (m);
					// Steps back after RemoveAt so the next entry is not skipped.
					m --;
					i --;
					string temp = ItemToString (items);
					if (ConnectionManager.Instance.Account != string.Empty)
					{
						EasySaveManager.SaveString (temp, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Item");
						Dictionary<string, string> parameter = new Dictionary<string, string> ();
						parameter.Add ("tools", temp);
						ConnectionManager.Instance.SentToolsRequest(parameter);
					}
				}
				continue;
			}
		}
	}
	
	/// <summary>
	/// Follows the same stacking and space rules as AddItem but sends no consumption request; only
	/// the save and the tools request follow.
	/// </summary>
	public void AddGiftItem (Item item, int count = 1)
	{
		if (item.IsOverlapping)
		{
			Item overlappingItem = FindItem (item.Type);
			if (overlappingItem != null)
			{
				overlappingItem.OverlappingCount += count;
			}
			else
			{
				if (HasEnoughSpace ())
				{
					item.OverlappingCount += count;
					items.Add (item);
				}
			}
		}
		else
		{
			for (int i = 0; i < count; i ++)
			{
				if (HasEnoughSpace ())
				{
					items.Add (item);
				}
			}
		}
		string temp = ItemToString (items);
		if (ConnectionManager.Instance.Account != string.Empty)
		{
			EasySaveManager.SaveString (temp, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Item");
			Dictionary<string, string> parameter = new Dictionary<string, string> ();
			parameter.Add ("tools", temp);
			ConnectionManager.Instance.SentToolsRequest(parameter);
		}
		
	}

	public bool HasItem (ItemType type)
	{
		bool hasItem = false;
		for (int i = 0; i < items.Count; i ++)
		{
			if (items [i].Type == type)
			{
				hasItem = true;
				return hasItem;
			}
		}
		return hasItem;
	}

	
	private Item FindItem (ItemType type)
	{
		foreach (Item item in items)
		{
			
			if (item.Type == type)
			{
				return item;
			}
		}
		return null;
	}

	public List<Item> GetAllItems ()
	{
		// Returns the live list, so changes made by a caller alter the backpack without being
		// saved.
		return items;
	}

	public bool IsBackpackFull ()
	{
		return !HasEnoughSpace ();
	}

	private bool HasEnoughSpace ()
	{
		// Room is reported while the count is at most size, so with size 100 an add is still
		// accepted at 100 entries.
		if (items.Count <= size)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	private void Update ()
	{
	}


	
	public void Serialize ()
	{
	
	}

	public void Deserialize ()
	{
		CheckBackpack ();
	}

	private void CheckBackpack ()
	{
		// Whether the "Item" key exists decides the path. Coins are loaded only along with saved
		// items; otherwise items and coins both take their defaults.
		if (EasySaveManager.IsInfoExist (ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Item"))
		{
			string nowItems = EasySaveManager.LoadString (ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Item");
			InitBackpack (StringToItem (nowItems));
			InitCoin (EasySaveManager.LoadInt (ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString (), "Coin"));
		}
		else
		{
				//=>id_count,id_count,...   coin = 88
				string defaultValue = "1" + "_" + "1" + "," + "2" + "_" + "1" + "," + "3" +
						"_" + "1" + "," + "4" + "_" + "1" + "," +
						"5" + "_" + "1" + "," + "6" + "_" + "1" + "," + "7" + "_" + "1" + "," + "8" + "_" + "1" + "," + "9" + "_" + "1" + "," + "12" +
						"_" + "1";
				// The default string holds ten entries, each with count 1, and goes through the
				// same parse-and-save path as loaded data.
				InitBackpack (StringToItem (defaultValue));
				InitCoin (88);
		}
	}

	private List<ItemData> StringToItem (string itemStr)
	{
		List<ItemData> itemDataList = new List<ItemData> ();
		// An empty string gives an empty list. Otherwise each comma-separated part must be
		// "id_count", since int.Parse throws on text that is not a number. For example, "3_2,5_1"
		// gives {3,2} and {5,1}.
		if (itemStr == string.Empty)
		{
			return itemDataList;
		}
		string[] itemArray = itemStr.Split (',');
		for (int i =0; i < itemArray.Length; i++)
		{
			ItemData data = new ItemData();
			string[] perData = itemArray[i].Split('_');
			data.itemID = int.Parse(perData[0]);
			data.itemCount = int.Parse(perData[1]);
			itemDataList.Add(data);
		}
		return itemDataList;
	}
	
	private string ItemToString (List<Item> itemList)
	{
		string str = string.Empty;
		if (itemList == null || itemList.Count <= 0)
		{
			return str;
		}
		for (int i = 0; i < itemList.Count; i ++)
		{
			// Every entry, stacked or not, is written as Id_OverlappingCount and the trailing
			// comma is trimmed, so ids 3 and 5 with counts 2 and 1 give "3_2,5_1".
			str += itemList [i].Id + "_";
			str += itemList [i].OverlappingCount + ",";
		}
		if (str.Length > 0)
		{
			str = str.Substring (0, str.Length - 1);
		}
		return str;
	}
	

}
