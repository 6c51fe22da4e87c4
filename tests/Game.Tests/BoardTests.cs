using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BoardTests
{
    readonly ITestOutputHelper _out;
    public BoardTests(ITestOutputHelper o) { _out = o; }

    static TileGameManager Manager { get { return Object.FindObjectOfType<TileGameManager>(); } }

    /// <summary>Logs in as a guest, opens level 001 through the loader and runs until the board takes swaps.</summary>
    static void EnterLevel()
    {
        LoginTests.Login();
        Object.FindObjectOfType<BackGroundControl>().OutEasyTouch(); // TEMP: map leaves its handlers on unload
        Loader.LoadScene("Lv_001");
        Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Lv_001" && !Loader.loading
            && Manager.gameStateEnum == GameStateEnum.None && !Manager.moveLock, 15f), "the level did not become playable");
    }

    static Tile At(int col, int row)
    {
        return GameObject.Find("Container_" + col + "_" + row).GetComponent<TileContainerBase>().GetCurrentTileBesideSpawner();
    }

    static string Dump()
    {
        var sb = new StringBuilder();
        for (int r = 0; r < Scenes.Rows; r++)
        {
            for (int c = 0; c < Scenes.Columns; c++)
            {
                Tile t = At(c, r);
                sb.Append(t == null ? "." : t.tileType == TileTypeEnum.Normal ? ((int)t.tileElementType).ToString() : t.tileType.ToString().Substring(0, 1));
            }
            sb.AppendLine();
        }
        return sb.ToString();
    }

    static int Colour(int[,] b, int c, int r) { return c < 0 || r < 0 || c >= Scenes.Columns || r >= Scenes.Rows ? -1 : b[c, r]; }

    static bool Makes3(int[,] b, int c, int r)
    {
        int k = b[c, r];
        int h = 1, v = 1;
        for (int i = c - 1; Colour(b, i, r) == k; i--) h++;
        for (int i = c + 1; Colour(b, i, r) == k; i++) h++;
        for (int i = r - 1; Colour(b, c, i) == k; i--) v++;
        for (int i = r + 1; Colour(b, c, i) == k; i++) v++;
        return h >= 3 || v >= 3;
    }

    /// <summary>A swap to the right or down that makes a line of three: "col row dir".</summary>
    static string FindSwap(bool matching)
    {
        var b = new int[Scenes.Columns, Scenes.Rows];
        for (int c = 0; c < Scenes.Columns; c++) for (int r = 0; r < Scenes.Rows; r++) b[c, r] = (int)At(c, r).tileElementType;
        for (int r = 0; r < Scenes.Rows; r++)
            for (int c = 0; c < Scenes.Columns; c++)
                foreach (var d in new[] { (1, 0, "right"), (0, 1, "down") })
                {
                    int c2 = c + d.Item1, r2 = r + d.Item2;
                    if (c2 >= Scenes.Columns || r2 >= Scenes.Rows || b[c, r] == b[c2, r2]) continue;
                    int t = b[c, r]; b[c, r] = b[c2, r2]; b[c2, r2] = t;
                    bool m = Makes3(b, c, r) || Makes3(b, c2, r2);
                    t = b[c, r]; b[c, r] = b[c2, r2]; b[c2, r2] = t;
                    if (m == matching) return c + " " + r + " " + d.Item3;
                }
        return null;
    }

    [Fact]
    public void LevelLoads()
    {
        using (var host = new GameHost())
        {
            UnityEngine.Random.seed = 7;
            EnterLevel();
            Player.Run(1f);
            _out.WriteLine(Dump());
            { var m = Manager; var bf = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
              _out.WriteLine("inPost " + m.isInMergePostCheckRoutine + " L1 " + typeof(TileGameManager).GetField("_layerOne", bf).GetValue(m) + " L2 " + typeof(TileGameManager).GetField("_layerTwo", bf).GetValue(m) + " L3 " + typeof(TileGameManager).GetField("_layerThree", bf).GetValue(m) + " L4 " + typeof(TileGameManager).GetField("_layerFour", bf).GetValue(m) + " destroying " + m.destroying + " rows " + m.containerRowList.Count);
              for (int i = 0; i < 10; i++) { Player.Step(); var task = (Task)typeof(TileGameManager).GetField("mergePostCheckRoutine", bf).GetValue(m); _out.WriteLine(Time.frameCount + " inPost " + m.isInMergePostCheckRoutine + " running " + task?.Running + " L1 " + typeof(TileGameManager).GetField("_layerOne", bf).GetValue(m) + " L2 " + typeof(TileGameManager).GetField("_layerTwo", bf).GetValue(m) + " L3 " + typeof(TileGameManager).GetField("_layerThree", bf).GetValue(m) + " lock " + m.moveLock + " invoking " + m.IsInvoking("ReleaseMoveLock")); }
              foreach (var row in m.containerRowList) { row.UpdateRowState(); _out.WriteLine("row " + row.rowId + " still " + row.isRowStill + " checked " + row.isChecked + " " + string.Join(",", row.rowContainers.Select(c => c.name + (c.registeredTile != null ? "R" : "") + (c.isBooked ? "B" : "") + (c.slidingIn ? "S" : "") + c.containerState.ToString()[0]))); } }
            string[] swap = FindSwap(true).Split(' ');
            _out.WriteLine(string.Join(" ", swap));
            var go = GameObject.Find("Container_" + swap[0] + "_" + swap[1]);
            var p = go.transform.position;
            _out.WriteLine("pos " + p + " hits " + string.Join(",", Physics2D.OverlapPointAll(new Vector2(p.x, p.y)).Select(h => h.name + ":" + h.gameObject.layer + ":" + h.transform.position)) + " mask " + EasyTouch.instance.pickableLayers2D.value + " et " + EasyTouch.instance.name);
            EasyTouch.On_DragStart += g => { Tile tt = g.pickObject.GetComponent<Tile>(); var m = Manager; _out.WriteLine("dragstart " + g.pickObject.name + " " + g.swipe + " lock " + m.moveLock + " qs " + m.quickSandInfecting + " stat " + tt.currentTile.TestStationaryState() + " cur " + tt.currentTile.stateMachine.currentState + " blocked " + tt.isBlocked + " sliding " + m.CheckTilesSliding() + " still " + m.CheckIfTilesStill() + " drop " + m.CheckTilsDropping() + " inmove " + m.inMoveState + " state " + m.gameStateEnum + " " + string.Join(",", m.activeTiles.Where(x => !x.currentTile.TestStationaryState()).Select(x => x.name + ":" + x.currentTile.stateMachine.currentState))); };
            Device.Drag("Container_" + swap[0] + "_" + swap[1], swap[2]);
            for (int i = 0; i < 12; i++) { Player.Run(0.25f); _out.WriteLine(Time.time + " moves " + Manager.levelInfoData + " inMove " + Manager.inMoveState + " lock " + Manager.moveLock); _out.WriteLine(Dump()); }
            _out.WriteLine(Device.PrintScreen());
        }
    }
}
