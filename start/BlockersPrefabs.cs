// The board's obstacles. Blockers/TileBlocker is the tile that obstacle tiles are made of: colour stars, spider webs and
// quicksand (which the game also spawns from its pool when sand spreads), and the tiles that show a count or hide a
// tile (time bombs, time bonuses, double obstacles): the board tile with a label for the count, and Sprite0/Sprite1
// for the double obstacle's hidden tile and its cover. The cell blockers (ice, stones, cages, evil eyes) are not
// prefabs but scene objects under BlockerGroup; SceneBlocker builds one as a level scene holds it (LevelScene.cs
// Layouts).
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterBlockers()
    {
        Player.RegisterPrefab("Blockers/TileBlocker", TileBlockerPrefab);
    }

    static GameObject TileBlockerPrefab()
    {
        GameObject go = TilePrefab("TileBlocker");
        Child("Sprite0", go).AddComponent<tk2dSprite>();
        Child("Sprite1", go).AddComponent<tk2dSprite>();
        Child("Label", go).AddComponent<tk2dTextMesh>();
        return go;
    }

    /// <summary>An obstacle tile placed in a level scene: an instance of Blockers/TileBlocker on the cell at the given
    /// place, with its type, colour and durability (a time bomb's count) set. The level's set-up makes it ready.</summary>
    public static Tile SceneTileBlocker(Transform parent, Vector3 at, TileTypeEnum type, TileElementEnum element, int durability)
    {
        var go = (GameObject)Object.Instantiate(Resources.Load("Blockers/TileBlocker"), at, Quaternion.identity);
        go.name = type + "_" + go.GetInstanceID();
        go.transform.parent = parent;
        Tile tile = go.GetComponent<Tile>();
        SetSerialized(tile, "_tileType", type);
        SetSerialized(tile, "_tileElementType", element);
        SetSerialized(tile, "_durability", durability);
        LeaveRuntimeLinks(tile);
        return tile;
    }

    /// <summary>A cell blocker placed in a level scene: a Blocker on layer Blocker just behind the cell at the given
    /// place (so touches pick the tile on it), with the ray caster that finds its cell, its sprite, and the label of a
    /// numbered stone; its type and durability (the numbered stone's count) set.</summary>
    public static Blocker SceneBlocker(Transform parent, Vector3 at, BlockerTypeEnum type, int durability)
    {
        var go = new GameObject("Blocker_" + type) { layer = LayerMask.NameToLayer("Blocker") };
        Child("RayCaster", go).AddComponent<RayCaster>();
        GameObject sprite = Child("Sprite", go);
        sprite.AddComponent<MeshRenderer>();
        sprite.AddComponent<tk2dSprite>();
        Child("Label", go).AddComponent<tk2dTextMesh>().text = durability.ToString();
        go.transform.position = at + new Vector3(0f, 0f, 0.5f);
        go.transform.parent = parent;
        go.AddComponent<BoxCollider2D>();
        Blocker blocker = go.AddComponent<Blocker>();
        SetSerialized(blocker, "_blockerType", type);
        SetSerialized(blocker, "_durability", durability);
        Player.LeaveUnassigned(blocker, "stateMachine");
        return blocker;
    }
}
