/*
 * Loads the item property table from the Config/Item_Config JSON resource when constructed, then
 * finds items by type or id with linear scans that return the first match. The type-based name
 * getters fall back to an empty string, and GetItemTypeByID falls back to ItemType.CountStart.
 */
using UnityEngine;
using System.Collections.Generic;
using FunctionLib_DataStruct;
using UniShare.Json;

public class ItemFactory
{
	private bool hasGetItemConfig = false;
	private List<ItemProperty> _itemsPropertyConfig;

	public ItemFactory()
	{
		_itemsPropertyConfig = new List<ItemProperty>();
		
		TextAsset textAsset  = (TextAsset)Resources.Load("Config/Item_Config");
		if(textAsset != null)
		{
			_itemsPropertyConfig.AddRange(JsonReader.Deserialize<ItemProperty[]>(textAsset.text));
		}
		else
		{
			Debug.LogError("Item_Config not found!");
		}
		// Set even if the resource was missing, so it is true even when nothing was loaded.
		hasGetItemConfig = true;
	}

	public bool HasGetItemConfig
	{
		get{return hasGetItemConfig;}
	}

	public List<ItemProperty> ItemsPropertyConfig
	{
		get{return _itemsPropertyConfig;}
	}

	public LevelItemComponent GenerateItem(ItemType type)
	{
		return null;
	}

	public ItemType GetItemTypeByID(int id)
	{
		ItemProperty itemProperty = GetItemDataByID(id);
		if(itemProperty != null)
		{
			return itemProperty.type;
		}
		return ItemType.CountStart;
	}

	public string GetItemPrefabName(ItemType type)
	{
		ItemProperty ip = GetItemDataByType(type);
		if(ip != null)
		{
			return ip.prefabName;
		}
		return string.Empty;
	}

	public string GetItemFuncName(ItemType type)
	{
		ItemProperty ip = GetItemDataByType(type);
		if(ip != null)
		{
			return ip.functionName;
		}
		return string.Empty;
	}

	public ItemProperty GetItemDataByType(ItemType type)
	{
		if(_itemsPropertyConfig == null)
			return null;

		foreach(ItemProperty itemProperty in _itemsPropertyConfig)
		{
			if(itemProperty.type == type)
			{
				return itemProperty; 
			}
		}
		return null;
	}

	private ItemProperty GetItemDataByID(int id)
	{
		if(_itemsPropertyConfig == null)
			return null;
		
		foreach(ItemProperty itemProperty in _itemsPropertyConfig)
		{
			if(itemProperty.id == id)
			{
				return itemProperty; 
			}
		}
		return null;
	}

	/// <summary>
	/// Results follow the config order, not the order of ids. An id listed twice adds its property
	/// twice, and when nothing matches the returned array is empty.
	/// </summary>
	public ItemProperty[] GetItemDataByLevelIDs(List<int> ids)
	{
		if(_itemsPropertyConfig == null)
			return null;

		List<ItemProperty> list  = new List<ItemProperty>();

		for (int i = 0; i < _itemsPropertyConfig.Count; i++)
		{
			for (int m = 0; m < ids.Count; m++)
			{
				if(_itemsPropertyConfig[i].id == ids[m])
				{
					list.Add(_itemsPropertyConfig[i]);
				}
			}
		}

		if(list != null || list.Count > 0)
			return list.ToArray();
		else
			return null;
	}
}
