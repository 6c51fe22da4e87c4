using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A level played on a small board built by the start's level builder, for the board tests: enter it from the
/// map, lay out its colours, swap by touch and wait until it is still.</summary>
public static class Board
{
    public static int Size = 5;

    public static TileGameManager Manager { get { return Object.FindObjectOfType<TileGameManager>(); } }
    public static TileContainerBase Cell(int col, int row) { return GameObject.Find("Container_" + col + "_" + row).GetComponent<TileContainerBase>(); }
    public static Tile At(int col, int row) { return Cell(col, row).GetCurrentTileBesideSpawner(); }

    /// <summary>Logs in as a guest, starts the level (the start's own scene, or a plain board built size x size) from
    /// the map's level info and runs until the board takes swaps. Returns the scores the HUD was sent.</summary>
    public static List<int> EnterLevel(string id = "001", int size = 5)
    {
        Size = size;
        if (size != Scenes.Columns) Player.RegisterScene("Lv_" + id, () => Scenes.Level(size, size));
        LoginTests.Login();
        // The level's marker on the map opens its level info; a level still locked there gets it opened directly.
        if (!(Device.Tap("TkChooseLevel-" + (int.Parse(id) - 1)) && Player.RunUntil(() => GameHost.Panel<LevelInfoPanel>() != null, 2f)))
        {
            PanelController.DisplayPanel(UIPanelEnum.LevelInfoPanel, new WindowInfo { levelInfoData = ConfigContext.Instance.GetLevelInfoByID(id), id = id });
            Assert.True(Player.RunUntil(() => GameHost.Panel<LevelInfoPanel>() != null, 2f));
        }
        Assert.True(Device.Tap("_startButton"));
        Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Lv_" + id && !Loader.loading
            && Manager.gameStateEnum == GameStateEnum.None && !Manager.moveLock, 15f), "the level did not become playable");
        Player.Run(1f); // the level's check for empty cells runs 0.5 s after play begins
        Assert.True(Player.RunUntil(Settled, 5f));
        var scores = new List<int>();
        Manager.OnConditionChangeEvent += c => { if (scores.Count == 0 || scores[scores.Count - 1] != c.scores) scores.Add(c.scores); };
        return scores;
    }

    /// <summary>Colours the board, top row first (digits are TileElementEnum values).</summary>
    public static void Lay(params string[] rows)
    {
        for (int r = 0; r < Size; r++)
            for (int c = 0; c < Size; c++)
                At(c, r).tileElementType = (TileElementEnum)(rows[r][c] - '0');
    }

    /// <summary>Colours the board's plain tiles 1 + (col + 2 row) % 5, which holds no match, and the given cells'
    /// tiles (of any kind) 6.</summary>
    public static void Paint(params (int c, int r)[] sixes)
    {
        for (int r = 0; r < Size; r++)
            for (int c = 0; c < Size; c++)
            {
                Tile t = At(c, r);
                if (t != null && (t.tileType == TileTypeEnum.Normal || sixes.Contains((c, r))))
                    t.tileElementType = (TileElementEnum)(sixes.Contains((c, r)) ? 6 : 1 + (c + 2 * r) % 5);
            }
    }

    /// <summary>Drags the tile on the cell and runs until the swap has begun.</summary>
    public static void Swap(int col, int row, string direction)
    {
        Assert.True(Device.Drag("Container_" + col + "_" + row, direction));
        Assert.True(Player.RunUntil(() => Manager.inMoveState, 1f), "the swap did not start");
    }

    /// <summary>Every cell that no obstacle fills holds a still tile and no swap or cascade check is running.</summary>
    public static bool Settled()
    {
        for (int r = 0; r < Size; r++) for (int c = 0; c < Size; c++) if (At(c, r) == null && !Cell(c, r).isObstacle) return false;
        return !Manager.moveLock && !Manager.isInMergePostCheckRoutine && !Manager.inMoveState && Manager.CheckIfTilesStill();
    }
}
