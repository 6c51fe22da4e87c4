using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Board;

/// <summary>Special tiles and the combinations of two, on the 5 x 5 level board. Specials are made as the magic-stick
/// and rainbow items make them (convertedByItem, then Tile.ConvertTo*). In the layout, a swap of (2,4) right lines up
/// three 6s at the left of the bottom row.</summary>
public class SpecialsTests
{
    static readonly string[] Layout = { "12345", "23451", "34512", "45123", "66161" };

    static List<int> Start(params (int col, int row, TileTypeEnum type)[] specials)
    {
        Random.seed = 1;
        List<int> scores = EnterLevel();
        Lay(Layout);
        foreach (var s in specials)
        {
            Tile t = At(s.col, s.row);
            t.convertedByItem = true;
            if (s.type == TileTypeEnum.SpecialHorizon) t.ConvertToSpecialHorizon();
            else if (s.type == TileTypeEnum.SpecialVertical) t.ConvertToSpecialVertical();
            else if (s.type == TileTypeEnum.MatchT) t.ConvertToT();
            else t.ConvertToFive();
        }
        Player.Run(1f); // a converted tile is spared by blasts for its first 10 frames
        return scores;
    }

    /// <summary>The tiles on the board now, by cell.</summary>
    static Tile[,] Tiles()
    {
        var tiles = new Tile[Size, Size];
        for (int r = 0; r < Size; r++) for (int c = 0; c < Size; c++) tiles[c, r] = At(c, r);
        return tiles;
    }

    /// <summary>Swaps, then runs until what the swap set off has been destroyed (before the refill is checked for
    /// new matches).</summary>
    static void Fire(int col, int row, string direction)
    {
        Swap(col, row, direction);
        Assert.True(Player.RunUntil(() => Manager.destroying, 1f));
        Assert.True(Player.RunUntil(() => !Manager.destroying, 10f));
    }

    /// <summary>Rows top first: x = the tile that was there is gone, o = it is still on the board, . = either.</summary>
    static void AssertCleared(Tile[,] before, params string[] mask)
    {
        for (int r = 0; r < Size; r++)
            for (int c = 0; c < Size; c++)
                if (mask[r][c] != '.')
                    Assert.True((mask[r][c] == 'x') != Manager.activeTiles.Contains(before[c, r]), "cell " + c + "," + r);
    }

    static int[] Gains(List<int> scores) { return scores.Zip(scores.Skip(1), (a, b) => b - a).ToArray(); }

    [Theory]
    [InlineData(TileTypeEnum.SpecialHorizon, 3, new[] { "ooooo", "ooooo", "ooooo", "ooooo", "xxxxx" })]
    [InlineData(TileTypeEnum.SpecialVertical, 4, new[] { "xoooo", "xoooo", "xoooo", "xoooo", "xxoxo" })]
    public void AStripeInAMatchClearsItsRowOrItsColumn(TileTypeEnum stripe, int swept, string[] cleared)
    {
        using (new GameHost())
        {
            List<int> scores = Start((0, 4, stripe));
            Tile[,] before = Tiles();

            Fire(2, 4, "right");
            AssertCleared(before, cleared);
            // The match, then the stripe and the cells its sweep reaches before the match does, at destroySpecial each.
            Assert.Equal(Enumerable.Repeat(60, 2 + swept), Gains(scores));
        }
    }

    [Fact]
    public void ATSpecialInAMatchClearsItsDiagonals()
    {
        using (new GameHost())
        {
            List<int> scores = Start((0, 4, TileTypeEnum.MatchT));
            Tile[,] before = Tiles();

            Fire(2, 4, "right");
            AssertCleared(before, "oooox", "oooxo", "ooxoo", "oxooo", "xxox.");
            // The match, then the T and the four cells of its blast at destroyT each.
            Assert.Equal(new[] { 60, 60, 60, 60, 60, 60 }, Gains(scores));
        }
    }

    [Theory]
    [InlineData(2, 4, "right")] // the rainbow is dragged onto a 6
    [InlineData(3, 4, "left")] // the 6 is dragged onto the rainbow
    public void ARainbowSwappedWithAColourClearsThatColour(int col, int row, string direction)
    {
        using (new GameHost())
        {
            List<int> scores = Start((2, 4, TileTypeEnum.MatchFive));
            Tile[,] before = Tiles();

            Fire(col, row, direction);
            AssertCleared(before, "ooooo", "ooooo", "ooooo", "ooooo", "xxxxo");
            // Three 6s at matchNormal, the rainbow at destroyFive; the swap counts as a move.
            Assert.Equal(new[] { 60, 60, 60, 60 }, Gains(scores));
            Assert.Equal("19", GameHost.Panel<MenuPanel>()._typeCountLabel.text);
        }
    }

    /// <summary>The special on (2,2) is dragged onto the one on (3,2); the combination fires where the dragged one
    /// lands, (3,2), and pays its Score_Config bonus once.</summary>
    [Theory]
    [InlineData(TileTypeEnum.SpecialHorizon, TileTypeEnum.SpecialVertical, 600, new[] { "oooxo", "oooxo", "xxxxx", "oooxo", "oooxo" })]
    [InlineData(TileTypeEnum.SpecialHorizon, TileTypeEnum.MatchT, 800, new[] { "oxoxo", "ooxxx", "xxxxx", "ooxxx", "oxoxo" })]
    [InlineData(TileTypeEnum.MatchT, TileTypeEnum.MatchT, 1000, new[] { "oxxxx", "oxxxx", "oxxxx", "oxxxx", "oxxxx" })]
    [InlineData(TileTypeEnum.SpecialHorizon, TileTypeEnum.MatchFive, 1500, new[] { "....x", "...x.", "..xx.", ".x...", "....." })]
    [InlineData(TileTypeEnum.MatchFive, TileTypeEnum.MatchT, 1200, new[] { "x....", "....x", "..xx.", "..x..", "..x.x" })]
    [InlineData(TileTypeEnum.MatchFive, TileTypeEnum.MatchFive, 2000, new[] { "xxxxx", "xxxxx", "xxxxx", "xxxxx", "xxxxx" })]
    public void TwoSpecialsSwappedTogetherFireTheirCombination(TileTypeEnum dragged, TileTypeEnum other, int bonus, string[] cleared)
    {
        using (new GameHost())
        {
            List<int> scores = Start((2, 2, dragged), (3, 2, other));
            Tile[,] before = Tiles();

            Fire(2, 2, "right");
            AssertCleared(before, cleared);
            Assert.Equal(1, Gains(scores).Count(g => g == bonus));
        }
    }

    [Fact]
    public void AtTheEndOfALevelTheLeftoverSpecialsFireBeforeTheWin()
    {
        using (new GameHost())
        {
            Start((4, 0, TileTypeEnum.SpecialHorizon));
            // A rainbow placed in a level as a Super tile.
            Tile super = At(4, 2);
            super.tileType = TileTypeEnum.Super;
            Tile stripe = At(4, 0);
            Manager.IncreaseMoveCount(19);
            Manager.IncreaseScoreCount(1000);

            Swap(2, 4, "right"); // the last move
            Assert.True(Player.RunUntil(() => GameHost.Panel<WinTipsPanel>() != null, 20f));
            Assert.DoesNotContain(stripe, Manager.activeTiles);
            Assert.DoesNotContain(super, Manager.activeTiles);
            Assert.False(Manager.CheckTileHasSpecial());
        }
    }
}
