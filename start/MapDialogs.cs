// The map's dialogs: the prefabs of the list items they load from Resources (level info boosters, backpack items,
// shop items and coin packs, daily gifts) and the panel prefabs whose class needs named children. Every item is an
// NGUI button, so it carries the BoxCollider that takes its touches; the labels, sprites and textures the items
// show are the placeholders their inspector fields get.
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterMapDialogs()
    {
        Player.RegisterPrefab("Component/LevelItemComponent", () => Button("LevelItemComponent").AddComponent<LevelItemComponent>().gameObject);
        Player.RegisterPrefab("Component/BagItemComponent", BagItem);
        Player.RegisterPrefab("Component/ItemComponent", () => Button("ItemComponent").AddComponent<ItemComponent>().gameObject);
        Player.RegisterPrefab("Component/CoinComponent", () => Button("CoinComponent").AddComponent<CoinComponent>().gameObject);
        Player.RegisterPrefab("Component/TapJoyComponent", () => Button("TapJoyComponent").AddComponent<CoinComponent>().gameObject);
        Player.RegisterPrefab("Component/DailyGiftComponent", DailyGift);
        Player.RegisterPrefab("Component/GiftComponent", () => new GameObject("GiftComponent").AddComponent<GiftComponent>().gameObject);

        // BackpackComponent finds its table by name in Awake.
        PanelPrefabs[UIPanelEnum.BackpackPanel] = go =>
        {
            BackpackComponent bag = Child("BackpackComponent", go).AddComponent<BackpackComponent>();
            Child("BackpackTable", bag.gameObject).AddComponent<UITable>();
            go.GetComponent<BackpackPanel>()._backpackComponent = bag;
        };
        // The shop fades its own UIPanel when the field is empty.
        PanelPrefabs[UIPanelEnum.ShopPanel] = go => Player.LeaveUnassigned(go.GetComponent<ShopPanel>(), "_shopPanel");
    }

    /// <summary>An NGUI button: an object with the collider that takes its touches.</summary>
    static GameObject Button(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>Component/BagItemComponent: a backpack item, a LevelItemComponent without the check mark (the backpack
    /// never selects).</summary>
    static GameObject BagItem()
    {
        LevelItemComponent item = Button("BagItemComponent").AddComponent<LevelItemComponent>();
        Player.LeaveUnassigned(item, "_checkSprite");
        return item.gameObject;
    }

    /// <summary>Component/DailyGiftComponent: one day of the login reward, with its receive button.</summary>
    static GameObject DailyGift()
    {
        var root = new GameObject("DailyGiftComponent");
        DailyGiftComponent day = root.AddComponent<DailyGiftComponent>();
        day._receiveButton = Button("ReceiveButton").AddComponent<ImageButtonComponent>();
        day._receiveButton.transform.parent = root.transform;
        day._giftGrid = Child("GiftGrid", root).AddComponent<UIGrid>();
        return root;
    }
}
