// The prefab of the items that the spawners drop onto the board (Tiles/Item): a board tile whose tile is an item.
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterItems()
    {
        Player.RegisterPrefab("Tiles/Item", () =>
        {
            GameObject item = TilePrefab("Item");
            SetSerialized(item.GetComponent<Tile>(), "_tileType", TileTypeEnum.Item);
            return item;
        });
    }
}
