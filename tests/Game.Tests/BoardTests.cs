/*
 * Plays a 5 x 5 level through the Board helpers. Each test enters it, lays out colours, then swaps
 * by touch or calls the manager directly, and checks running scores, the HUD's move count, where
 * tile objects sit and the manager's tile list. Colours copies the board into an array indexed
 * [col, row], which ReadyMatch and LegalMove search on their own, so the tests judge the board
 * apart from the game's own match code.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Board;

/// <summary>Level play on a 5 x 5 board built by the start's level builder; the tests lay out the colours.</summary>
public class BoardTests
{
    static int[,] Colours()
    {
        var b = new int[Size, Size];
        for (int r = 0; r < Size; r++) for (int c = 0; c < Size; c++) b[c, r] = (int)At(c, r).tileElementType;
        return b;
    }

    static bool Run3(int[,] b, int c, int r, int dc, int dr)
    {
        // Only the far end is bounds-checked, since dc and dr are 0 or 1 and the middle cell lies
        // between. From (3, 4) going right, c2 = 5, so no run is read.
        int c2 = c + 2 * dc, r2 = r + 2 * dr;
        return c2 < Size && r2 < Size && b[c, r] == b[c + dc, r + dr] && b[c, r] == b[c2, r2];
    }

    static bool ReadyMatch(int[,] b)
    {
        for (int r = 0; r < Size; r++) for (int c = 0; c < Size; c++) if (Run3(b, c, r, 1, 0) || Run3(b, c, r, 0, 1)) return true;
        return false;
    }

    static bool LegalMove(int[,] b)
    {
        for (int r = 0; r < Size; r++)
            for (int c = 0; c < Size; c++)
                foreach (var d in new[] { (1, 0), (0, 1) })
                {
                    int c2 = c + d.Item1, r2 = r + d.Item2;
                    if (c2 >= Size || r2 >= Size) continue;
                    // The pair is swapped in the caller's array and swapped back before the result
                    // is used, so b is left as it came.
                    int t = b[c, r]; b[c, r] = b[c2, r2]; b[c2, r2] = t;
                    bool m = ReadyMatch(b);
                    t = b[c, r]; b[c, r] = b[c2, r2]; b[c2, r2] = t;
                    if (m) return true;
                }
        return false;
    }

    static string MovesLeft() { return GameHost.Panel<MenuPanel>()._typeCountLabel.text; }

    [Fact]
    public void SwapIntoThreeClearsItScoresItAndCountsTheMove()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            // Row 4 reads 6 6 1 6 1. Swapping (2,4) right gives 6 6 6 1 1, a three in columns 0 to
            // 2, and the moved 1 ends at (3,4).
            Lay("12345", "23451", "34512", "45123", "66161");
            Tile moved = At(2, 4);
            Tile[] three = { At(0, 4), At(1, 4), At(3, 4) };

            Swap(2, 4, "right");
            Assert.True(Player.RunUntil(() => scores.Count > 1, 2f));
            // Scores holds running totals, so 0 then 60 means the three scored 60, and the move
            // count drops from 20.
            Assert.Equal(new[] { 0, 60 }, scores);
            Assert.Equal("19", MovesLeft());
            Assert.Same(moved, At(3, 4));
            Assert.Empty(three.Intersect(Manager.activeTiles));
            Assert.True(Player.RunUntil(Settled, 10f));
            Assert.DoesNotContain(At(0, 4), three);
        }
    }

    [Fact]
    public void TheCascadeAfterASwapScoresWithTheComboFactor()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            Lay("12345", "23451", "34512", "45123", "66161");

            Swap(2, 4, "right");
            Assert.True(Player.RunUntil(() => scores.Count > 2, 5f));
            // The swap's three scores 60 with combo 0; the three it drops into place scores 60 * (1 + 1).
            Assert.Equal(new[] { 0, 60, 180 }, scores.Take(3));
        }
    }

    [Fact]
    public void ASwapThatMatchesNothingGoesBackAndIsNotCounted()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            Lay("12345", "23451", "34512", "45123", "66161");
            Tile left = At(0, 0), right = At(1, 0);

            // Row 0 becomes 2 1 3 4 5, with no three in it or in columns 0 and 1, so the swap is
            // undone: both tiles are back, 20 moves remain and no score is sent.
            Swap(0, 0, "right");
            Assert.True(Player.RunUntil(Settled, 3f));
            Assert.Same(left, At(0, 0));
            Assert.Same(right, At(1, 0));
            Assert.Equal("20", MovesLeft());
            Assert.Empty(scores);
        }
    }

    [Fact]
    public void TheTilesAboveACleared3DropAndTheSpawnerFillsTheColumn()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            // Column 0 reads 1 2 6 6 1 from the top. Swapping (0,4) with the 6 at (1,4) makes rows
            // 2 to 4 of column 0 a three.
            Lay("12345", "23451", "64512", "65123", "16234");
            Tile top = At(0, 0), second = At(0, 1);
            List<Tile> before = Manager.activeTiles.ToList();

            Swap(0, 4, "right");
            Assert.True(Player.RunUntil(Settled, 5f));
            // The two tiles above the three fall three rows each, and rows 0 to 2 get new, still
            // tiles, so the tile count stays 25.
            Assert.Same(top, At(0, 3));
            Assert.Same(second, At(0, 4));
            for (int r = 0; r < 3; r++)
            {
                Tile spawned = At(0, r);
                Assert.DoesNotContain(spawned, before);
                Assert.True(spawned.currentTile.TestStationaryState());
                Assert.Equal(TileContainerStateEnum.Filled, Cell(0, r).containerState);
            }
            Assert.Equal(Size * Size, Manager.activeTiles.Count);
        }
    }

    [Fact]
    public void MatchMoveRanksFiveOverLOverTOverFourOverThreeAndConvertsTheMovedTile()
    {
        using (new GameHost())
        {
            EnterLevel();
            TileMatch match = Manager.tileMatch;
            // Each layout holds the one before it and more: the four holds a three, the T a four,
            // the L the T, and the five the L. So each expected type shows that shape outranks the
            // shapes inside it.
            var cases = new[]
            {
                (TileMatchType.MatchThree, new[] { "12345", "23451", "34512", "45123", "66612" }),
                (TileMatchType.MatchFour, new[] { "12345", "23451", "34512", "45123", "66662" }),
                (TileMatchType.MatchT, new[] { "12345", "23451", "36512", "46123", "66662" }),
                (TileMatchType.MatchL, new[] { "12345", "23451", "66512", "66123", "66662" }),
                (TileMatchType.MatchFive, new[] { "12345", "23451", "66512", "66123", "66666" }),
            };
            foreach (var c in cases)
            {
                Lay(c.Item2);
                TileMatchResult result = match.MatchMove(Cell(0, 4));
                Assert.Equal(c.Item1, result.matchType);
                // convertTileIndex picks the tile on the checked cell (0,4).
                Assert.Same(At(0, 4), result.matchedTiles[result.convertTileIndex]);
            }
        }
    }

    [Fact]
    public void WhenAMoveLeavesNoLegalMoveTheBoardIsReshuffled()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            // Colour is 1 + (col + row) % 5, constant along each diagonal, so no swap of
            // neighbours makes a three.
            Lay("12345", "23451", "34512", "45123", "51234");
            Assert.False(LegalMove(Colours()));

            // The check that ends every move of a started game: nothing is left to match, so the move is reported.
            Manager.gameJustStarted = false;
            Manager.MergePostCheck();
            Assert.True(Player.RunUntil(() => LegalMove(Colours()), 3f));
            Assert.False(ReadyMatch(Colours()));
        }
    }

    [Fact]
    public void RefreshAllTilesLeavesALegalMoveAndNoReadyMatch()
    {
        using (new GameHost())
        {
            EnterLevel();
            for (int seed = 1; seed <= 5; seed++)
            {
                Random.seed = seed;
                Lay("11111", "11111", "11111", "11111", "11111");
                // RefreshAllTiles is private and reached by reflection. Each seed starts it from
                // an all-1 board full of matches.
                typeof(TileGameManager).GetMethod("RefreshAllTiles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Manager, null);
                int[,] b = Colours();
                Assert.False(ReadyMatch(b));
                Assert.True(LegalMove(b));
            }
        }
    }
}
