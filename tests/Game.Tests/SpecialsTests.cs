using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Board;

public class SpecialsTests
{
    static Tile Make(int col, int row, TileTypeEnum type)
    {
        Tile t = At(col, row);
        t.convertedByItem = true;
        if (type == TileTypeEnum.SpecialHorizon) t.ConvertToSpecialHorizon();
        else if (type == TileTypeEnum.SpecialVertical) t.ConvertToSpecialVertical();
        else if (type == TileTypeEnum.MatchT) t.ConvertToT();
        else t.ConvertToFive();
        return t;
    }

    static string Dump()
    {
        var s = "";
        for (int r = 0; r < Size; r++) { for (int c = 0; c < Size; c++) { var t = At(c, r); s += t == null ? "." : ((int)t.tileElementType).ToString() + t.tileType.ToString()[0] + " "; } s += "\n"; }
        return s;
    }

    static void Case(string name, (int, int, TileTypeEnum)[] specials, int col, int row, string dir)
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            Lay("12345", "23451", "34512", "45123", "66161");
            foreach (var sp in specials) Make(sp.Item1, sp.Item2, sp.Item3);
            Player.Run(1f);
            var before = new Dictionary<Tile, (int, int)>();
            for (int r = 0; r < Size; r++) for (int c = 0; c < Size; c++) before[At(c, r)] = (c, r);
            System.Console.WriteLine("== " + name + "\n" + Dump());
            Swap(col, row, dir);
            bool ok = Player.RunUntil(() => !Manager.destroying && Settled(), 15f);
            string gone = "";
            for (int r = 0; r < Size; r++) { for (int c = 0; c < Size; c++) { var t = before.First(kv => kv.Value == (c, r)).Key; gone += Manager.activeTiles.Contains(t) ? "o" : "x"; } gone += "\n"; }
            System.Console.WriteLine("settled=" + ok + " t=" + Time.time + "\n" + gone + Dump());
            System.Console.WriteLine(string.Join(",", scores.Zip(scores.Skip(1), (a, b) => b - a)));
        }
    }

    [Fact]
    public void Explore3()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            Lay("12345", "23451", "34512", "45123", "66161");
            Make(4, 0, TileTypeEnum.SpecialHorizon);


            At(4, 2).tileType = TileTypeEnum.Super;
            Player.Run(1f);
            System.Console.WriteLine(Dump());
            Manager.IncreaseMoveCount(19);
            Manager.IncreaseScoreCount(1000);
            Swap(2, 4, "right");
            bool won = Player.RunUntil(() => GameHost.Panel<WinTipsPanel>() != null, 40f);
            System.Console.WriteLine("won=" + won + " t=" + Time.time + " special=" + Manager.CheckTileHasSpecial());
            System.Console.WriteLine(Dump());
            System.Console.WriteLine(string.Join(",", scores.Zip(scores.Skip(1), (a, b) => b - a)));
        }
    }

    [Fact]
    public void Explore2()
    {
        Case("T", new[] { (0, 4, TileTypeEnum.MatchT) }, 2, 4, "right");
        if (false) Case("H", new[] { (0, 4, TileTypeEnum.SpecialHorizon) }, 2, 4, "right");
        if (false) Case("five dragged", new[] { (2, 4, TileTypeEnum.MatchFive) }, 2, 4, "right");
        if (false) Case("onto five", new[] { (2, 4, TileTypeEnum.MatchFive) }, 3, 4, "left");
        if (false) Case("HH", new[] { (2, 2, TileTypeEnum.SpecialHorizon), (3, 2, TileTypeEnum.SpecialVertical) }, 2, 2, "right");
        Case("HT", new[] { (2, 2, TileTypeEnum.SpecialHorizon), (3, 2, TileTypeEnum.MatchT) }, 2, 2, "right");
        if (false) Case("TT", new[] { (2, 2, TileTypeEnum.MatchT), (3, 2, TileTypeEnum.MatchT) }, 2, 2, "right");
        if (false) Case("H5", new[] { (2, 2, TileTypeEnum.SpecialHorizon), (3, 2, TileTypeEnum.MatchFive) }, 2, 2, "right");
        if (false) Case("5T", new[] { (2, 2, TileTypeEnum.MatchFive), (3, 2, TileTypeEnum.MatchT) }, 2, 2, "right");
        if (false) Case("55", new[] { (2, 2, TileTypeEnum.MatchFive), (3, 2, TileTypeEnum.MatchFive) }, 2, 2, "right");
    }

    [Fact]
    public void Explore()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            Lay("12345", "23451", "34512", "45123", "66161");
            Make(0, 4, TileTypeEnum.SpecialVertical);
            Player.Run(1f);
            System.Console.WriteLine(Dump());
            Tile[] col0 = Enumerable.Range(0, 4).Select(r => At(0, r)).ToArray();
            Swap(2, 4, "right");
            Assert.True(Player.RunUntil(Settled, 10f));
            System.Console.WriteLine(Dump());
            System.Console.WriteLine(string.Join(",", scores));
            System.Console.WriteLine(string.Join(",", col0.Select(t => Manager.activeTiles.Contains(t))));
        }
    }
}
