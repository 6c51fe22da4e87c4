// The level scenes (Lv_NNN, one per level of Resources/Config/Level_Config) and the board prefabs.
// A level scene is a plain rectangular board: the camera "tk2dCamera" holds TileGameRoot (TileGameCenter) with the
// layout (TileGameLayout + GFRectGrid), TileGroup, BlockerGroup and ContainerGroup. ContainerGroup holds one cell
// (TileContainerBase, BoxCollider2D on layer TileContainer) at each GridToWorld(col, -row): rows 0..Rows-1 Normal,
// row Rows the Ground row with a Column per cell; above row 0 each column has a stack of Rows Spawner cells, the
// lowest of which holds the column's spawner tile. Every Normal cell starts with a tile, unless Layouts puts an
// obstacle in its place. Cells are named "Container_<col>_<row>" (row 0 at the top) so that a touch script can drag
// the tile on them. The level's settings come from Level_Config (TileGameManager.loadFromConfig), not from the
// scene's ConditionConfig. What a level's scene holds beyond the plain board (its obstacles, set colours, the guide)
// is in Layouts.
using System;
using System.Collections.Generic;
using System.Linq;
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
        {
            string id = level.id;
            Player.RegisterScene("Lv_" + id, () => Level(Columns, Rows, id));
        }
        Player.RegisterPrefab("Tiles/Tile", () => TilePrefab("Tile"));
        // The HUD's guide text sits in the group that the guide shows and hides.
        PanelPrefabs[UIPanelEnum.MenuPanel] = go =>
        {
            MenuPanel menu = go.GetComponent<MenuPanel>();
            menu._guideGroup = Child("_guideGroup", go).transform;
            GameObject label = Child("_guideLabel", menu._guideGroup.gameObject);
            label.AddComponent<MeshRenderer>();
            label.AddComponent<TMPro.TextMeshPro>();
            label.AddComponent<UILabel>();
            menu._guideLabel = label.AddComponent<TextMeshProController>();
        };
    }

    /// <summary>What each level's scene holds beyond the plain board, one row of marks per board row from the top:
    /// '.' a plain tile, a digit a tile of that colour; i ice, h heavy ice, g a cage (over a plain tile); s a stone,
    /// c a cracked stone, n a stone numbered 3, e an evil eye, * a colour star, w a spider web, q quicksand (in place of
    /// the tile); b a time bomb (15 moves), t a time bonus, d a discolour tile, o a double obstacle (tiles of the board).
    /// Level 001 sets its colours for the guide's two swaps.</summary>
    public static readonly Dictionary<string, string[]> Layouts = new Dictionary<string, string[]>
    {
        { "001", new[] { "", "", "", "", "", "", "35512343", "51534332" } },
        { "002", new[] { "", "", "", "", "", "", "", "..t..t.." } },
        { "003", new[] { "", "", "", "", "", "", "", "*..gg..*" } },
        { "004", new[] { "", "", "", "", "", "", ".i.ii.i.", ".ih..hi." } },
        { "005", new[] { "", "", "", "", "", "", "", ".s..n..c" } },
        { "006", new[] { "", "", "", "", "", "", "", ".w....w." } },
        { "007", new[] { "", "", "", "", "", "", "", "...e...." } },
        { "008", new[] { "", "", "", "", "", "", "", "b......b" } },
        { "009", new[] { "", "", "", "", "", "", "", "q......q" } },
        { "010", new[] { "", "", "", "", "", "..i..i..", "i.hiih.i", "oid..dio" } },
    };

    /// <summary>A level scene with a board of the given size, holding what Layouts gives for the level id.</summary>
    public static void Level(int columns, int rows, string id = null)
    {
        string[] marks;
        if (id == null || !Layouts.TryGetValue(id, out marks)) marks = new string[0];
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
        Transform blockers = Child("BlockerGroup", root).AddComponent<BlockerGroup>().transform;
        Transform cells = Child("ContainerGroup", root).AddComponent<ContainerGroup>().transform;

        var tilePrefab = (GameObject)Resources.Load("Tiles/Tile");
        for (int col = 0; col < columns; col++)
        {
            bool isolated = false;
            for (int row = -rows; row <= rows; row++)
            {
                TileContainerTypeEnum type = row < 0 ? TileContainerTypeEnum.Spawner
                    : row == rows ? TileContainerTypeEnum.Ground : TileContainerTypeEnum.Normal;
                Vector3 at = grid.GridToWorld(new Vector3(col, -row, 0f));
                TileContainerBase cell = Cell("Container_" + col + "_" + row, cells, at, type);
                if (type == TileContainerTypeEnum.Ground) cell.gameObject.AddComponent<Column>();
                if (type == TileContainerTypeEnum.Normal)
                {
                    char mark = row < marks.Length && col < marks[row].Length ? marks[row][col] : '.';
                    var element = (TileElementEnum)(char.IsDigit(mark) ? mark - '0' : 1 + (col + 2 * row) % 5);
                    // The cells below one that an obstacle fills can't be reached from the spawner: tiles slide in.
                    cell.isIsolated = isolated;
                    isolated |= "scne*wq".IndexOf(mark) >= 0;
                    if ("scne*wqbtdo".IndexOf(mark) < 0)
                        SceneTile(tilePrefab, "Tile_" + col + "_" + row, tiles, at, TileTypeEnum.Normal, element);
                    SceneObstacle(mark, tiles, blockers, at, element);
                }
                if (row == -1)
                    SceneTile(tilePrefab, "Spawner_" + col, tiles, at, TileTypeEnum.Spawner, TileElementEnum.None);
            }
        }

        var conditions = new GameObject("ConditionConfig");
        // A level that holds ice counts it as a goal.
        conditions.AddComponent<ConditionConfig>().collectIce = marks.Any(m => m.IndexOfAny(new[] { 'i', 'h' }) >= 0);
        conditions.AddComponent<ConditionManager>();
        if (id == "001") Guide(grid, columns, rows, new[] { 1, 6 }, new[] { 7, 6 });

        GameObject hud = Child("HUD", camera);
        hud.AddComponent<BloodPos>();
        hud.AddComponent<ScreenBottom>();
        UIRoot(UIPanelEnum.MenuPanel);
    }

    static readonly BlockerTypeEnum[] CellBlockers = { BlockerTypeEnum.Ice, BlockerTypeEnum.HeavyIce, BlockerTypeEnum.Cage,
        BlockerTypeEnum.Stone, BlockerTypeEnum.CrackedStone, BlockerTypeEnum.SpecialStone, BlockerTypeEnum.EvilEye };
    static readonly TileTypeEnum[] ObstacleTiles = { TileTypeEnum.ColorStar, TileTypeEnum.SpiderWeb, TileTypeEnum.QuickSand,
        TileTypeEnum.TimeBomb, TileTypeEnum.TimeBonus, TileTypeEnum.DiscolourTile, TileTypeEnum.DoubleObstacle };

    /// <summary>The obstacle that a layout mark names, on the cell at the given place: a cell blocker under BlockerGroup,
    /// the fixed obstacle tiles (star, web, sand) there too, the others among the board's tiles.</summary>
    static void SceneObstacle(char mark, Transform tiles, Transform blockers, Vector3 at, TileElementEnum element)
    {
        int i = "ihgscne".IndexOf(mark);
        if (i >= 0) SceneBlocker(blockers, at, CellBlockers[i], mark == 'n' ? 3 : 0);
        i = "*wqbtdo".IndexOf(mark);
        if (i >= 0) SceneTileBlocker(i < 3 ? blockers : tiles, at, ObstacleTiles[i], element, mark == 'b' ? 15 : 0);
    }

    /// <summary>The guide of level 001: a GuideManager whose steps each leave one tile of the board to drag, the rest
    /// under masks on the GuideMask layer, with the camera that shows its shade. After it, the HUD's boosters are
    /// usable.</summary>
    static void Guide(GFRectGrid grid, int columns, int rows, params int[][] open)
    {
        var go = new GameObject("GuideManager");
        GuideManager guide = go.AddComponent<GuideManager>();
        guide.camera = Child("GuideCamera", go);
        Child("Shade", guide.camera).AddComponent<MeshRenderer>();
        guide.stepTransfrom = Child("Steps", go).transform;
        guide.itemTypes = new List<ItemType> { ItemType.FiveMoreSteps, ItemType.Hammer, ItemType.HorizontalMagicStick,
            ItemType.VerticalMagicStick, ItemType.CrossMagicStick, ItemType.SwappingItem };
        Player.LeaveUnassigned(guide, "menupanel");
        for (int i = 0; i < open.Length; i++)
        {
            GameObject step = Child("Step" + (i + 1), guide.stepTransfrom.gameObject);
            step.AddComponent<StepInformation>().key = "Guide." + (i + 1);
            int c = open[i][0], r = open[i][1];
            // The rows above and below the open cell, and its row's cells left and right of it.
            Mask(step, grid, 0, 0, columns - 1, r - 1);
            Mask(step, grid, 0, r + 1, columns - 1, rows - 1);
            Mask(step, grid, 0, r, c - 1, r);
            Mask(step, grid, c + 1, r, columns - 1, r);
        }
    }

    static void Mask(GameObject step, GFRectGrid grid, int col0, int row0, int col1, int row1)
    {
        if (col1 < col0 || row1 < row0) return;
        GameObject mask = Child("Mask", step);
        mask.layer = LayerMask.NameToLayer("GuideMask");
        mask.transform.position = grid.GridToWorld(new Vector3((col0 + col1) / 2f, -(row0 + row1) / 2f, 0f));
        mask.AddComponent<BoxCollider2D>().size = new Vector2(col1 - col0 + 1, row1 - row0 + 1);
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
