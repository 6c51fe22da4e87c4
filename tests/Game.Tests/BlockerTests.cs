using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Board;

/// <summary>Obstacles on a 5 x 5 board: the tests lay out the colours, put the obstacles on the cells as a level scene
/// holds them (with the start's builders) and play swaps.</summary>
public class BlockerTests
{
    // Swapping (2,4) right clears (0..2,4); swapping (0,2) right clears column 1, then (4,2) left column 3.
    static readonly string[] Row4 = { "12345", "23451", "34512", "45123", "66161" };
    static readonly string[] Columns13 = { "12345", "23412", "61245", "36152", "46253" };

    static Transform Group<T>() where T : Component { return Object.FindObjectOfType<T>().transform; }

    /// <summary>A fixed obstacle's cell: its tile is taken away, and the cells below, which the spawner can no longer
    /// reach, are marked isolated (filled by sliding in), as a level scene marks them.</summary>
    static void Fill(int col, int row)
    {
        At(col, row).GoKillState();
        foreach (TileContainerBase below in Cell(col, row).downwardContainers)
            if (below.containerType == TileContainerTypeEnum.Normal) below.isIsolated = true;
    }

    /// <summary>A cell blocker on the cell (a stone or an eye fills it).</summary>
    static Blocker Put(int col, int row, BlockerTypeEnum type, int durability = 0)
    {
        if (type == BlockerTypeEnum.Stone || type == BlockerTypeEnum.SpecialStone || type == BlockerTypeEnum.EvilEye) Fill(col, row);
        Blocker b = Scenes.SceneBlocker(Group<BlockerGroup>(), Cell(col, row).transform.position, type, durability);
        Player.Step();
        return b;
    }

    /// <summary>An obstacle tile in place of the cell's tile, set up as the level's set-up does: the fixed ones (star,
    /// web, sand) under BlockerGroup, the others among the board's tiles.</summary>
    static Tile PutTile(int col, int row, TileTypeEnum type, int element = 0, int durability = 0)
    {
        bool fixedTile = type == TileTypeEnum.ColorStar || type == TileTypeEnum.SpiderWeb || type == TileTypeEnum.QuickSand;
        if (fixedTile) Fill(col, row); else At(col, row).GoKillState();
        Tile t = Scenes.SceneTileBlocker(fixedTile ? Group<BlockerGroup>() : Group<TileGroup>(), Cell(col, row).transform.position, type, (TileElementEnum)element, durability);
        t.InitTile();
        if (!fixedTile) Manager.activeTiles.Add(t);
        Player.Step();
        return t;
    }

    /// <summary>Until no swap, clear or cascade check runs and every tile is still (unlike Settled, a cell that a
    /// blocker fills holds no tile).</summary>
    static bool Still()
    {
        return Manager.destroyingCount == 0 && !Manager.moveLock && !Manager.isInMergePostCheckRoutine && !Manager.inMoveState && Manager.CheckIfTilesStill();
    }

    static void Play(int col, int row, string dir)
    {
        Swap(col, row, dir);
        Assert.True(Player.RunUntil(Still, 10f));
    }

    static string Label(Component c) { return c.GetComponentInChildren<tk2dTextMesh>().text; }

    static List<int> Steps(List<int> scores) { return scores.Zip(scores.Skip(1), (a, b) => b - a).ToList(); }

    [Fact]
    public void IceCracksUnderAMatchOrABlastAndCountsItsGoal()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            Lay(Row4);
            Blocker heavy = Put(1, 4, BlockerTypeEnum.HeavyIce), ice = Put(0, 0, BlockerTypeEnum.Ice);
            At(0, 4).convertedByItem = true;
            At(0, 4).ConvertToSpecialVertical();
            Player.Run(0.5f);
            var ices = new List<int>();
            Manager.OnIceChangeEvent += n => ices.Add(n);

            // The matched three takes a layer off the heavy ice (60 + 100); the stripe's blast up column 0 clears the ice.
            Play(2, 4, "right");
            Assert.Equal(new[] { 60, 100 }, Steps(scores).Take(2));
            Assert.Equal(BlockerTypeEnum.Ice, heavy.blockerType);
            Assert.True(heavy.gameObject.activeSelf);
            Assert.False(ice.gameObject.activeSelf);
            Assert.Equal(new[] { 1, 2 }, ices);
        }
    }

    [Fact]
    public void StonesBreakUnderNeighbouringMatchesAndANumberedStoneCountsDown()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            Lay(Columns13);
            Blocker stone = Put(2, 4, BlockerTypeEnum.Stone), numbered = Put(4, 4, BlockerTypeEnum.SpecialStone, 2);
            var stones = new List<int>();
            Manager.OnStoneChangeEvent += n => stones.Add(n);

            // Column 1 clears beside the stone: it cracks (60 + 100).
            Play(0, 2, "right");
            Assert.Equal(new[] { 60, 100 }, Steps(scores));
            Assert.Equal(BlockerTypeEnum.CrackedStone, stone.blockerType);
            Assert.Equal(new[] { 1 }, stones);

            // Column 3 clears beside both: the cracked stone goes and its cell is refilled; the numbered one counts down.
            Play(4, 2, "left");
            Assert.False(stone.gameObject.activeSelf);
            Assert.Equal(100, Steps(scores)[3]);
            Assert.Equal(new[] { 1, 2, 3 }, stones);
            Assert.Equal("1", Label(numbered));
            Assert.True(Player.RunUntil(() => At(2, 4) != null && !Cell(2, 4).isObstacle, 3f));
        }
    }

    [Fact]
    public void ACagedTileCannotBeSwappedAndAMatchOpensTheCageNotTheTile()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            Lay(Row4);
            Blocker cage = Put(0, 4, BlockerTypeEnum.Cage);
            Tile caged = At(0, 4);
            Assert.True(Device.Drag("Container_0_4", "right"));
            Player.Run(1f);
            Assert.Same(caged, At(0, 4));
            Assert.Equal("20", GameHost.Panel<MenuPanel>()._typeCountLabel.text);

            Play(2, 4, "right");
            Assert.Equal(new[] { 60, 100 }, Steps(scores).Take(2));
            Assert.Same(caged, At(0, 4));
            Assert.False(cage.gameObject.activeSelf);
            Assert.False(Cell(0, 4).isCaged);
        }
    }

    [Fact]
    public void AnEvilEyeFreezesItsNeighboursAfterAMoveAndFreesThemWhenHammered()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            Lay(Row4);
            Blocker eye = Put(4, 0, BlockerTypeEnum.EvilEye);
            TileContainerBase[] around = { Cell(3, 0), Cell(3, 1), Cell(4, 1) };
            Play(2, 4, "right");
            Assert.All(around, c => Assert.True(c.GetCurrentTile().isBlocked && c.isObstacle));
            Assert.False(At(2, 0).isBlocked);

            ItemFunction.HammerFunction(new ItemStateDate { tileContainerBase = Cell(4, 0), useInGame = true });
            Assert.True(Player.RunUntil(() => around.All(c => !c.GetCurrentTile().isBlocked && !c.isObstacle && !c.isBookedByEye), 3f));
            Assert.False(eye.gameObject.activeSelf);
        }
    }

    [Fact]
    public void AColourStarStaysPutAndIsClearedByAMatchOfItsColour()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            Lay(Row4);
            Tile star = PutTile(0, 4, TileTypeEnum.ColorStar, 6);
            Assert.Equal("StartWater", star.tileSprite.GetCurrentSpriteDef().name);
            Assert.True(Device.Drag("Container_0_4", "right"));
            Player.Run(1f);
            Assert.Same(star, At(0, 4));

            Play(2, 4, "right");
            Assert.Equal(new[] { 60, 100 }, Steps(scores).Take(2));
            Assert.False(star.gameObject.activeSelf);
            Assert.DoesNotContain(star, Manager.tileBlockers);
            Assert.True(Player.RunUntil(Settled, 5f));

            // A colour star placed as a cell blocker has no behaviour: destroying it just removes it.
            Blocker blocker = Put(2, 2, BlockerTypeEnum.ColorStar);
            blocker.Destruct();
            Assert.False(blocker.gameObject.activeSelf);
        }
    }

    [Fact]
    public void QuicksandSpreadsAfterAMoveThatClearsNoSand()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            Lay(Row4);
            Tile near = PutTile(1, 3, TileTypeEnum.QuickSand), far = PutTile(4, 0, TileTypeEnum.QuickSand);
            // The move clears the sand beside the three: nothing spreads.
            Play(2, 4, "right");
            Player.Run(1f);
            Assert.False(near.gameObject.activeSelf);
            Assert.Equal(new[] { far }, Manager.quickSandTiles);

            Lay(Row4);
            Play(2, 4, "right");
            Assert.True(Player.RunUntil(() => Manager.quickSandTiles.Count == 2, 2f));
            Assert.True(Cell(3, 0).hasSand || Cell(4, 1).hasSand);
        }
    }

    [Fact]
    public void AWebCannotBeSwappedAndStopsTheBlastThatDestroysIt()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = EnterLevel();
            Lay(Row4);
            At(0, 4).convertedByItem = true;
            At(0, 4).ConvertToSpecialVertical();
            Tile web = PutTile(0, 2, TileTypeEnum.SpiderWeb), right = At(1, 2);
            Tile[] above = { At(0, 0), At(0, 1) };
            Player.Run(0.5f);
            Assert.True(Device.Drag("Container_0_2", "right"));
            Assert.True(Device.Drag("Container_1_2", "left"));
            Player.Run(1f);
            Assert.Same(web, At(0, 2));
            Assert.Same(right, At(1, 2));

            // The stripe in the three blasts up column 0: (0,3), then the web, which stops it.
            Play(2, 4, "right");
            Assert.False(web.gameObject.activeSelf);
            Assert.All(above, t => Assert.Contains(t, Manager.activeTiles));
            Assert.False(Cell(0, 2).isSpidered);
            Assert.Contains(100, Steps(scores));
        }
    }

    [Fact]
    public void ADoubleObstacleReleasesItsTileAfterTwoNeighbouringClears()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            Lay(Columns13);
            Tile obstacle = PutTile(2, 4, TileTypeEnum.DoubleObstacle);
            ((TileBlockerDoubleObstacle)obstacle.currentTile).SetInsideElementType(TileElementEnum.TileTree);
            Play(0, 2, "right");
            Assert.Same(obstacle, At(2, 4));
            Assert.Equal("DoubleObstacleOne", obstacle.transform.FindChild("Sprite1").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);

            Play(4, 2, "left");
            Assert.True(Player.RunUntil(() => At(2, 4) != null && At(2, 4) != obstacle, 2f));
            Assert.Equal(TileTypeEnum.Normal, At(2, 4).tileType);
            Assert.Equal(TileElementEnum.TileTree, At(2, 4).tileElementType);
            Assert.False(obstacle.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ATimeBombCountsDownOnceAMoveAndEndsTheLevelAtZero()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            Lay(Row4);
            Tile bomb = PutTile(4, 0, TileTypeEnum.TimeBomb, 5, 2);
            Assert.Equal("2", Label(bomb));
            Play(2, 4, "right");
            Assert.Equal("1", Label(bomb));
            // The end of a move reported again (as a later cascade check does) does not tick it again.
            Manager.MergePostCheck();
            Player.Run(1f);
            Assert.True(Player.RunUntil(Settled, 5f));
            Assert.Equal("1", Label(bomb));
            Assert.False(ConditionManager.Instance.isGameOver);

            Lay(Row4);
            Swap(2, 4, "right");
            Assert.True(Player.RunUntil(() => GameHost.Panel<LoseTipsPanel>() != null, 3f));
            Assert.Equal("0", Label(bomb));
        }
    }

    [Fact]
    public void ABombOfALevelLeftBehindDoesNotTickInTheNext()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            PutTile(4, 0, TileTypeEnum.TimeBomb, 5, 1);
            Loader.LoadScene("Lv_001");
            Assert.True(Player.RunUntil(() => !Loader.loading && Application.loadedLevelName == "Lv_001"
                && Manager.gameStateEnum == GameStateEnum.None && !Manager.moveLock, 15f));
            Player.Run(1f);
            Assert.True(Player.RunUntil(Settled, 5f));
            Lay(Row4);
            Play(2, 4, "right");
            Player.Run(1f);
            Assert.False(ConditionManager.Instance.isGameOver);
        }
    }

    [Fact]
    public void ATimeBonusClearedInATimedLevelAddsFiveSeconds()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel("002");
            Lay(Row4);
            Tile bonus = PutTile(1, 4, TileTypeEnum.TimeBonus, 6);
            Assert.Equal("+5", Label(bonus));
            Assert.Equal("60", GameHost.Panel<MenuPanel>()._typeCountLabel.text);
            Swap(2, 4, "right");
            Assert.True(Player.RunUntil(() => !bonus.gameObject.activeSelf, 1f));
            Assert.Equal("65", GameHost.Panel<MenuPanel>()._typeCountLabel.text);
        }
    }

    [Fact]
    public void ADiscolourTileChangesColourOnceAMove()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            Lay(Row4);
            Tile tile = PutTile(4, 0, TileTypeEnum.DiscolourTile, 5);
            Play(2, 4, "right");
            TileElementEnum next = tile.tileElementType;
            Assert.NotEqual(TileElementEnum.TileTree, next);
            Manager.MergePostCheck();
            Player.Run(1f);
            Assert.True(Player.RunUntil(Settled, 5f));
            Assert.Equal(next, tile.tileElementType);

            // It goes back and forth between its two colours.
            Lay(Row4);
            tile.tileElementType = next;
            Play(2, 4, "right");
            Assert.Equal(TileElementEnum.TileTree, tile.tileElementType);
        }
    }
}
