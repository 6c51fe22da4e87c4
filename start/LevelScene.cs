// The level scenes (Lv_NNN, one per level of Resources/Config/Level_Config) and the board prefabs.
// A level scene is a plain rectangular board: the camera "tk2dCamera" holds TileGameRoot (TileGameCenter) with the
// layout (TileGameLayout + GFRectGrid), TileGroup, BlockerGroup and ContainerGroup. ContainerGroup holds one cell
// (TileContainerBase, BoxCollider2D on layer TileContainer) at each GridToWorld(col, -row): rows 0..Rows-1 Normal,
// row Rows the Ground row with a Column per cell; above row 0 each column has a stack of Rows Spawner cells, the
// lowest of which holds the column's spawner tile. Every Normal cell starts with a tile. Cells are named
// "Container_<col>_<row>" (row 0 at the top) so that a touch script can drag the tile on them. The level's settings
// come from Level_Config (TileGameManager.loadFromConfig), not from the scene's ConditionConfig.
using System;
using UniShare.Json;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Size of the start's board.</summary>
    public const int Columns = 8, Rows = 8;

    static partial void RegisterLevel()
    {
        var config = (TextAsset)Resources.Load("Config/Level_Config");
        foreach (LocalLevelData level in JsonReader.Deserialize<LocalLevelData[]>(config.text))
            Player.RegisterScene("Lv_" + level.id, () => Level(Columns, Rows));
        Player.RegisterPrefab("Tiles/Tile", () => TilePrefab("Tile"));
        Player.RegisterPrefab("Blockers/TileBlocker", () => TilePrefab("TileBlocker"));
        Player.RegisterPrefab("Tiles/Item", () => TilePrefab("Item"));
        Player.RegisterPrefab("Actors/Marty", Hamster);
        Player.RegisterPrefab("Actors/Evilness", Enemy);
    }

    /// <summary>A level scene with a board of the given size.</summary>
    public static void Level(int columns, int rows)
    {
        var camera = new GameObject("tk2dCamera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<tk2dCamera>();
        new GameObject("EasyTouch").AddComponent<EasyTouch>().pickableLayers2D =
            LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.Tile) | LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.Blocker);

        GameObject background = Child("BackgroundBlocker", camera);
        background.AddComponent<tk2dCameraAnchor>();
        background.AddComponent<BackgroundBlocker>();
        Child("Plate", background).AddComponent<MeshRenderer>();
        GameObject picture = Child("BackGround", camera);
        picture.AddComponent<MeshRenderer>();
        picture.AddComponent<ChangeBackGround>();
        Stand(Child("PetSpawnPoint", camera), "PetCollider", -2f).AddComponent<PetSpawnPoint>();
        Stand(Child("EnemySpawnPoint", camera), "EnemyCollider", 2f).AddComponent<EnemySpawnPoint>();
        Stand(Child("MiddleSpawnPoint", camera), "MiddleCollider", 0f).AddComponent<MiddleSpawnPoint>();

        GameObject root = Child("TileGameRoot", camera);
        root.tag = "TileGameRoot";
        root.AddComponent<tk2dCameraAnchor>();
        root.AddComponent<TileGameCenter>();
        GameObject layoutObject = Child("Layout", root);
        // The board stands above the origin, where the pools keep their copies (prefabs sit at the origin).
        layoutObject.transform.position = new Vector3(-(columns - 1) / 2f, rows + 1, 0f);
        TileGameLayout layout = layoutObject.AddComponent<TileGameLayout>();
        layout.gridCoordinate = new Vector2(columns, rows);
        layout.levelContainerArray = new Vector2(columns, rows);
        GFRectGrid grid = layoutObject.AddComponent<GFRectGrid>();
        Transform tiles = Child("TileGroup", root).AddComponent<TileGroup>().transform;
        Child("BlockerGroup", root).AddComponent<BlockerGroup>();
        Transform cells = Child("ContainerGroup", root).AddComponent<ContainerGroup>().transform;

        var tilePrefab = (GameObject)Resources.Load("Tiles/Tile");
        for (int col = 0; col < columns; col++)
        {
            for (int row = -rows; row <= rows; row++)
            {
                TileContainerTypeEnum type = row < 0 ? TileContainerTypeEnum.Spawner
                    : row == rows ? TileContainerTypeEnum.Ground : TileContainerTypeEnum.Normal;
                Vector3 at = grid.GridToWorld(new Vector3(col, -row, 0f));
                TileContainerBase cell = Cell("Container_" + col + "_" + row, cells, at, type);
                if (type == TileContainerTypeEnum.Ground) cell.gameObject.AddComponent<Column>();
                if (type == TileContainerTypeEnum.Normal)
                    SceneTile(tilePrefab, "Tile_" + col + "_" + row, tiles, at, TileTypeEnum.Normal, (TileElementEnum)(1 + (col + 2 * row) % 5));
                if (row == -1)
                    SceneTile(tilePrefab, "Spawner_" + col, tiles, at, TileTypeEnum.Spawner, TileElementEnum.None);
            }
        }

        var conditions = new GameObject("ConditionConfig");
        conditions.AddComponent<ConditionConfig>();
        conditions.AddComponent<ConditionManager>();

        GameObject hud = Child("HUD", camera);
        hud.AddComponent<BloodPos>();
        hud.AddComponent<ScreenBottom>();
        UIRoot(UIPanelEnum.MenuPanel);
    }

    static TileContainerBase Cell(string name, Transform parent, Vector3 at, TileContainerTypeEnum type)
    {
        GameObject go = Child(name, parent.gameObject);
        go.layer = LayerMask.NameToLayer("TileContainer");
        go.transform.position = at;
        go.AddComponent<BoxCollider2D>();
        Child("RayCaster", go).AddComponent<RayCaster>();
        TileContainerBase cell = go.AddComponent<TileContainerBase>();
        cell.containerType = type;
        cell.containerState = TileContainerStateEnum.Unfilled;
        return cell;
    }

    /// <summary>A tile placed in the scene: an instance of the tile prefab with its type and colour set.</summary>
    static void SceneTile(GameObject prefab, string name, Transform parent, Vector3 at, TileTypeEnum type, TileElementEnum element)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);
        go.name = name;
        go.transform.parent = parent;
        Tile tile = go.GetComponent<Tile>();
        SetSerialized(tile, "_tileType", type);
        SetSerialized(tile, "_tileElementType", element);
        LeaveRuntimeLinks(tile);
    }

    /// <summary>Tiles/Tile, Blockers/TileBlocker and Tiles/Item: a tile on layer Tile with its state machine, a
    /// RayCaster child, and the sprite (with the land/convert animations and the hint flag) under a sprite root.</summary>
    static GameObject TilePrefab(string name)
    {
        var go = new GameObject(name) { layer = LayerMask.NameToLayer("Tile") };
        go.AddComponent<BoxCollider2D>();
        TileStateMachine machine = go.AddComponent<TileStateMachine>();
        machine._emptyState = new TileEmptyState();
        Child("RayCaster", go).AddComponent<RayCaster>();
        GameObject sprite = Child("Sprite", Child("SpriteRoot", go));
        sprite.AddComponent<MeshRenderer>();
        sprite.AddComponent<tk2dSprite>();
        Animator animator = sprite.AddComponent<Animator>();
        animator.AddState("Base.Land", 0.3f, false);
        animator.AddState("Base.Convert", 0.3f, false);
        Tile tile = go.AddComponent<Tile>();
        tile.stateMachine = machine;
        LeaveRuntimeLinks(tile);
        return go;
    }

    /// <summary>Actors/Marty: the hamster, with its animator and state machine.</summary>
    static GameObject Hamster()
    {
        var go = new GameObject("Marty");
        Animator animator = go.AddComponent<Animator>();
        PetStateMachine machine = go.AddComponent<PetStateMachine>();
        Pet pet = go.AddComponent<Pet>();
        pet.animator = animator;
        pet._petStateMachine = machine;
        machine._pet = pet;
        Player.LeaveUnassigned(pet, "_evilnessStateMachine", "cameraShake");
        Player.LeaveUnassigned(machine, "_evilness");
        return go;
    }

    /// <summary>Actors/Evilness: the enemy, with its animator and state machine.</summary>
    static GameObject Enemy()
    {
        var go = new GameObject("Evilness");
        Animator animator = go.AddComponent<Animator>();
        EvilnessStateMachine machine = go.AddComponent<EvilnessStateMachine>();
        Evilness evilness = go.AddComponent<Evilness>();
        evilness.animator = animator;
        evilness._evilnessStateMachine = machine;
        machine._evilness = evilness;
        Player.LeaveUnassigned(evilness, "cameraShake");
        Player.LeaveUnassigned(machine, "_pet");
        return go;
    }

    /// <summary>The tile's fields that only the game sets at run time were empty in the prefab.</summary>
    static void LeaveRuntimeLinks(Tile tile)
    {
        Player.LeaveUnassigned(tile, "_targetContainer", "_effectObj");
        Player.LeaveUnassigned(tile.GetComponent<TileStateMachine>(), "_currentState");
    }

    static void SetSerialized(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
