/*
 * Front end for coins and items. A backpack holds the counts, an item factory and a coin factory
 * hold the configuration, and a table maps function names to item-use handlers. Deserialize runs a
 * coroutine that fills that table from the item config, linking each config entry's function name
 * to an ItemFunction method. UseItem later looks up a handler by the same name after it has spent
 * one item from the backpack. Used items, other than the two extra-life types, are also counted in
 * the game manager's item list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

public class ItemSystem
{
    #region Definition
    /// <summary>
    /// Signature of every item-use handler; it receives the target the item is used on.
    /// </summary>
    public delegate void ItemFunctionHandler(ItemStateDate target);
    #endregion

    #region Private Field
    private Backpack backpack;
    private ItemFactory itemFactory;
    /// <summary>
    /// Keyed by the config's function name. AddItemFunction fills it, and the first handler added
    /// for a name wins.
    /// </summary>
    private Dictionary<string, ItemFunctionHandler> itemFuncs;
    private CoinFactory coinFactory;
    #endregion

    #region Constructor
    public ItemSystem()
    {
        itemFactory = new ItemFactory();
        coinFactory = new CoinFactory();
        backpack = new Backpack();
        itemFuncs = new Dictionary<string, ItemFunctionHandler>();
    }
    #endregion

    #region Public Function
    //清除所有的OnUsedItem
    public void Clear(){
	    ItemFunction.Clear();
	}

    public void DeserializeBackpack()
    {
        backpack.Deserialize();
    }

    public void AddCoin(int count)
    {
        backpack.AddCoin(count);
    }

    public void RemoveCoin(int count)
    {
        backpack.RemoveCoin(count);
    }

    public int GetAllCoin()
    {
        return backpack.GetAllCoin();
    }

    public bool HasGetCoinConfig()
    {
        return coinFactory.HasGetCoinConfig;
    }

    public CoinProperty GetCoinDataByType(CoinName type)
    {
        return coinFactory.GetCoinDataByType(type);
    }

    public List<CoinProperty> GetCoinPropertyList()
    {
        return coinFactory.CoinPropertyConfig;
    }

    public CoinName GetCoinTypeByID(int id)
    {
        return coinFactory.GetCoinTypeByID(id);
    }

    public void UseItem(ItemType type, ItemStateDate target)
    {
        // While a guide mask is active, a use that hits the mask is sent to the UI as a guide step
        // and returns before any item is removed. A use started from the UI has no cell to test.
        if (ConditionConfig.Instance != null && ConditionConfig.Instance.hasColliderMask && target.tileContainerBase != null)
        {
            RaycastHit2D tmp = target.tileContainerBase.rayCaster.CastRayForward(GuideManager.Instance().guideMask);
            if (tmp.collider != null)
            {
                ItemUseStatic arg;
                arg = new ItemUseStatic();
                arg.itemType = type;
                NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItemGuide, arg);
                return;
            }
        }
        // Marks the game manager once that an in-game item use has begun; UI uses leave the flag
        // alone.
        if (target.useInGame && !TileGameManager.Instance.StartUseItem){
		    TileGameManager.Instance.StartUseItem = true ;
		}
		// The item is removed before the handler lookup, so it is spent even when no handler is
		// found and only the error is logged.
		backpack.RemoveItem(type, 1);
        // The two extra-life items are left out of the used-item tally.
        if (type != ItemType.FiveMoreLife && type != ItemType.TwityNineMoreLife)
            AddUsedItem(type);
        string funcName = itemFactory.GetItemFuncName(type);
        // Handlers exist only after the Deserialize coroutine has registered them; until then
        // every use reaches the error branch.
        if (funcName != string.Empty && itemFuncs.ContainsKey(funcName))
            itemFuncs[funcName].Invoke(target);
        else
            Debug.LogError("There is no item function Named: " + funcName);
    }

    /// <summary>
    /// Raises the count of every tally entry with this item's config ID, or adds a new entry with
    /// count 1. For example, the first use adds {id, 1} and the second use raises it to 2.
    /// </summary>
    void AddUsedItem(ItemType type)
    {
        int itemid = itemFactory.GetItemDataByType(type).id;
        bool isAdd = false;
        foreach (ItemData item in TileGameManager.Instance.itemDataList)
        {
            if (item.itemID == itemid)
            {
                isAdd = true;
                item.itemCount++;
            }
        }
        if (!isAdd)
        {
            ItemData data = new ItemData() { itemID = itemid, itemCount = 1 };
            TileGameManager.Instance.itemDataList.Add(data);
        }
    }

    public void RemoveItem(ItemType type, int _count = 1)
    {
        backpack.RemoveItem(type, _count);
    }

    public void AddItem(ItemType type, int _count = 1)
    {
        // Builds a fresh Item from the type's config and gives it to the backpack with the
        // requested count; AddGiftItem does the same through the backpack's gift path.
        Item item = new Item();
        item.InitItemProperty(itemFactory.GetItemDataByType(type));
        backpack.AddItem(item, _count);
    }

    public void AddGiftItem(ItemType type, int _count = 1)
    {
        Item item = new Item();
        item.InitItemProperty(itemFactory.GetItemDataByType(type));
        backpack.AddGiftItem(item, _count);
    }

    public bool HasItem(ItemType type)
    {
        return backpack.HasItem(type);
    }
    /// <summary>
    /// Gives the OverlappingCount of the last backpack entry of this type rather than a sum.
    /// Entries of 3 then 2 give 2, and an empty backpack or a type not present gives 0.
    /// </summary>
    public int GetItemCount(ItemType type)
    {
        List<Item> items = backpack.GetAllItems();
        int count = 0;
        if (items == null || items.Count <= 0)
            return count;

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].Type == type)
            {
                count = items[i].OverlappingCount;
            }
        }
        return count;
    }

    public bool HasGetItemConfig()
    {
        return itemFactory.HasGetItemConfig;
    }

    public LevelItemComponent GenerateLevelItemComponent(ItemType type)
    {
        return itemFactory.GenerateItem(type);
    }

    public List<ItemProperty> GetItemPropertyList()
    {
        return itemFactory.ItemsPropertyConfig;
    }

    public ItemType GetItemTypeByID(int id)
    {
        return itemFactory.GetItemTypeByID(id);
    }

    public ItemProperty GetItemDataByType(ItemType type)
    {
        return itemFactory.GetItemDataByType(type);
    }

    public ItemProperty[] GetItemDataByLevelIDs(List<int> ids)
    {
        return itemFactory.GetItemDataByLevelIDs(ids);
    }

    public string GetItemPrefabName(ItemType type)
    {
        return itemFactory.GetItemPrefabName(type);
    }

    /// <summary>
    /// A name that is already registered is ignored, so repeated registration keeps the first
    /// handler.
    /// </summary>
    public void AddItemFunction(string funcName, ItemFunctionHandler func)
    {
        if (!itemFuncs.ContainsKey(funcName))
        {
            itemFuncs.Add(funcName, func);
        }
    }
    #endregion

    #region Private Function
    private void Update()
    {

    }
    #endregion
    public void Serialize()
    {
    }

    public void Deserialize()
    {
        // Handler registration happens inside the InitItemFunction coroutine handed to Task, not
        // directly in this call.
        Task task = new Task(InitItemFunction(), true);
    }

    private IEnumerator InitItemFunction()
    {
        // If the item config is not loaded yet, the coroutine waits one frame and then goes on
        // without checking again.
        if (!itemFactory.HasGetItemConfig)
        {
            yield return null;
        }
        // Only the types listed below get a handler; an item of any other type logs the
        // missing-function error when it is used.
        foreach (ItemProperty item in itemFactory.ItemsPropertyConfig)
        {
            switch (item.type)
            {
                case ItemType.FiveMoreLife:
                    AddItemFunction(item.functionName, ItemFunction.FiveMoreLifeFunction);
                    break;
                case ItemType.TwityNineMoreLife:
                    AddItemFunction(item.functionName, ItemFunction.TwityNineMoreLifeFunction);
                    break;
                case ItemType.FiveMoreSteps:
                    AddItemFunction(item.functionName, ItemFunction.FiveMoreStepsFunction);
                    break;
                case ItemType.Hammer:
                    AddItemFunction(item.functionName, ItemFunction.HammerFunction);
                    break;
                case ItemType.EnergyBallFiveDestroyer:
                    AddItemFunction(item.functionName, ItemFunction.EnergyBallFiveDestroyerFunction);
                    break;
                case ItemType.RandomDestroyer:
                    AddItemFunction(item.functionName, ItemFunction.RandomDestroyerFunction);
                    break;
                case ItemType.HorizontalMagicStick:
                    AddItemFunction(item.functionName, ItemFunction.HorizontalMagicStickFunction);
                    break;
                case ItemType.VerticalMagicStick:
                    AddItemFunction(item.functionName, ItemFunction.VerticalMagicStickFunction);
                    break;
                case ItemType.CrossMagicStick:
                    AddItemFunction(item.functionName, ItemFunction.CrossMagicStickFunction);
                    break;
                case ItemType.SwappingItem:
                    AddItemFunction(item.functionName, ItemFunction.SwappingItemFunction);
                    break;
                case ItemType.RaiseTenPerDestroyer:
                    AddItemFunction(item.functionName, ItemFunction.RaiseTenPerDestroyerFunction);
                    break;
                case ItemType.ResurrectionInGame:
                    AddItemFunction(item.functionName, ItemFunction.ResurrectionInGameFunction);
                    break;
            }
        }
    }
}
