using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Board;

/// <summary>Obstacles as the levels' scenes hold them (Scenes.Layouts): the tests enter the level from the map, colour
/// its 8 x 8 board with a pattern that holds no match, give the cells of a three colour 6 and play the swap.</summary>
public class BlockerTests
{
    static readonly string[] Row4 = { "12345", "23451", "34512", "45123", "66161" };

    static Transform Group<T>() where T : Component { return Object.FindObjectOfType<T>().transform; }

    static List<int> Enter(string id) { return EnterLevel(id, Scenes.Columns); }

    /// <summary>A three in the top row, away from the obstacles.</summary>
    static void PlayAway()
    {
        Paint((0, 0), (1, 0), (2, 1));
        Play(2, 1, "up");
    }

    static Blocker BlockerOn(int col, int row) { return Cell(col, row).GetCurrentBlockers().Single(); }

    /// <summary>A blocker or obstacle tile that no level's scene holds, put on the cell as a scene holds it: a cell
    /// blocker (a stone or an eye fills it), or a tile in place of the cell's tile.</summary>
    static void Fill(int col, int row)
    {
        At(col, row).GoKillState();
        foreach (TileContainerBase below in Cell(col, row).downwardContainers)
            if (below.containerType == TileContainerTypeEnum.Normal) below.isIsolated = true;
    }

    static Blocker Put(int col, int row, BlockerTypeEnum type, int durability = 0)
    {
        Fill(col, row);
        Blocker b = Scenes.SceneBlocker(Group<BlockerGroup>(), Cell(col, row).transform.position, type, durability);
        Player.Step();
        return b;
    }

    static Tile PutTile(int col, int row, TileTypeEnum type, int element = 0, int durability = 0)
    {
        At(col, row).GoKillState();
        Tile t = Scenes.SceneTileBlocker(Group<TileGroup>(), Cell(col, row).transform.position, type, (TileElementEnum)element, durability);
        t.InitTile();
        Manager.activeTiles.Add(t);
        Player.Step();
        return t;
    }

    /// <summary>Settled, and no clear is still running.</summary>
    static bool Still() { return Manager.destroyingCount == 0 && Settled(); }

    /// <summary>Plays the swap and runs until the board is still and past the reshuffle that a board with no match
    /// left gets 1.5 s after it shows "no match".</summary>
    static void Play(int col, int row, string dir)
    {
        Swap(col, row, dir);
        Assert.True(Player.RunUntil(Still, 10f));
        Player.Run(1.6f);
    }

    static string Label(Component c) { return c.GetComponentInChildren<tk2dTextMesh>().text; }

    static List<int> Steps(List<int> scores) { return scores.Zip(scores.Skip(1), (a, b) => b - a).ToList(); }

    static string Goal(string component) { return Device.Find("_collectGrid/" + component + "/_collLabel").GetComponent<TextMeshProController>().text; }

    [Fact]
    public void IceCracksUnderAMatchOrABlastAndCountsItsGoal()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = Enter("004");
            Blocker heavy = BlockerOn(2, 7), ice = BlockerOn(1, 6);
            Assert.Equal("10", Goal("IceComponent"));
            Paint((0, 7), (1, 7), (2, 6));
            At(1, 7).convertedByItem = true;
            At(1, 7).ConvertToSpecialVertical();
            Player.Run(0.5f);
            var ices = new List<int>();
            Manager.OnIceChangeEvent += n => ices.Add(n);

            // The three breaks the ice under it and takes a layer off the heavy ice; the stripe's blast up column 1
            // breaks the ice above.
            Play(2, 6, "down");
            Assert.Equal(60, Steps(scores)[0]);
            Assert.Equal(BlockerTypeEnum.Ice, heavy.blockerType);
            Assert.True(heavy.gameObject.activeSelf);
            Assert.False(ice.gameObject.activeSelf);
            Assert.Equal(new[] { 1, 2, 3 }, ices);
            Assert.Equal("7", Goal("IceComponent"));
        }
    }

    [Fact]
    public void StonesBreakUnderNeighbouringMatchesAndANumberedStoneCountsDown()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = Enter("005");
            Blocker stone = BlockerOn(1, 7), numbered = BlockerOn(4, 7);
            Assert.Equal("3", Label(numbered));
            var stones = new List<int>();
            Manager.OnStoneChangeEvent += n => stones.Add(n);

            // Column 2 clears beside the stone: it cracks (60 + 100).
            Paint((2, 5), (2, 6), (3, 7));
            Play(3, 7, "left");
            Assert.Equal(new[] { 60, 100 }, Steps(scores).Take(2));
            Assert.Equal(BlockerTypeEnum.CrackedStone, stone.blockerType);
            Assert.Equal(new[] { 1 }, stones);

            // Column 3 clears beside the numbered stone: it counts down.
            Paint((3, 5), (3, 6), (2, 7));
            Play(2, 7, "right");
            Assert.Equal("2", Label(numbered));

            // Column 2 again: the cracked stone goes and its cell is refilled.
            Paint((2, 5), (2, 6), (3, 7));
            Play(3, 7, "left");
            Assert.False(stone.gameObject.activeSelf);
            Assert.Equal(new[] { 1, 2, 3 }, stones.Take(3));
            Assert.True(Player.RunUntil(() => At(1, 7) != null && !Cell(1, 7).isObstacle, 3f));
        }
    }

    [Fact]
    public void ACagedTileCannotBeSwappedAndAMatchOpensTheCageNotTheTile()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = Enter("003");
            Blocker cage = BlockerOn(3, 7);
            Tile caged = At(3, 7);
            Paint((1, 7), (2, 6), (3, 7));
            Assert.True(Device.Drag("Container_3_7", "left"));
            Player.Run(1f);
            Assert.Same(caged, At(3, 7));
            Assert.Equal("25", GameHost.Panel<MenuPanel>()._typeCountLabel.text);

            Play(2, 6, "down");
            Assert.Equal(new[] { 60, 100 }, Steps(scores).Take(2));
            Assert.Same(caged, At(3, 7));
            Assert.False(cage.gameObject.activeSelf);
            Assert.False(Cell(3, 7).isCaged);
        }
    }

    [Fact]
    public void AnEvilEyeFreezesItsNeighboursAfterAMoveAndFreesThemWhenHammered()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            Enter("007");
            Blocker eye = BlockerOn(3, 7);
            TileContainerBase[] around = { Cell(2, 6), Cell(3, 6), Cell(4, 6), Cell(2, 7), Cell(4, 7) };
            PlayAway();
            Assert.All(around, c => Assert.True(c.GetCurrentTile().isBlocked && c.isObstacle));
            Assert.False(At(1, 6).isBlocked);

            // The HUD's hammer on the eye's cell.
            Assert.True(Device.Tap("LevelItemComponent-1") && Device.Tap("Container_3_7"));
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
            List<int> scores = Enter("003");
            Tile star = At(0, 7);
            Assert.Equal("StartTree", star.tileSprite.GetCurrentSpriteDef().name);
            Assert.True(Device.Drag("Container_0_7", "right"));
            Player.Run(1f);
            Assert.Same(star, At(0, 7));

            Paint();
            At(1, 7).tileElementType = At(2, 6).tileElementType = star.tileElementType;
            Play(2, 6, "down");
            Assert.Equal(new[] { 60, 100 }, Steps(scores).Take(2));
            Assert.False(star.gameObject.activeSelf);
            Assert.DoesNotContain(star, Manager.tileBlockers);

            // A colour star placed as a cell blocker has no behaviour: destroying it just removes it.
            Assert.True(Player.RunUntil(Still, 5f));
            Blocker blocker = Put(2, 2, BlockerTypeEnum.ColorStar);
            blocker.Destruct();
            Assert.False(blocker.gameObject.activeSelf);
        }
    }

    [Fact]
    public void QuicksandSpreadsAfterAMoveThatClearsNoSandAndTheCellsBelowItAreRefilledBySliding()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            Enter("009");
            Tile near = At(0, 7), far = At(7, 7);
            // The move clears the sand beside the three: nothing spreads.
            Paint((1, 5), (1, 6), (2, 7));
            Play(2, 7, "left");
            Player.Run(1f);
            Assert.False(near.gameObject.activeSelf);
            Assert.Equal(new[] { far }, Manager.quickSandTiles);

            PlayAway();
            Assert.True(Player.RunUntil(() => Manager.quickSandTiles.Count == 2, 2f));
            Assert.True(Cell(6, 7).hasSand);

            // Sand that spreads over a cell cuts the cell below off from the spawner: when that cell is cleared, a tile
            // slides in. The three in row 7 clears the sand beside it at (6,7), under the sand spread to (6,6).
            Player.Run(1.6f);
            At(6, 6).SpawnQuickSand();
            Player.Run(1f);
            Paint((3, 7), (4, 7), (5, 6));
            Play(5, 6, "down");
            Assert.True(Cell(6, 6).hasSand);
            Assert.True(Player.RunUntil(() => !Cell(6, 7).hasSand && Settled(), 5f));
        }
    }

    [Fact]
    public void AWebCannotBeSwappedAndStopsTheBlastThatDestroysIt()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            List<int> scores = Enter("006");
            Tile web = At(1, 7), beyond = At(0, 7);
            Assert.True(Device.Drag("Container_1_7", "right"));
            Assert.True(Device.Drag("Container_2_7", "left"));
            Player.Run(1f);
            Assert.Same(web, At(1, 7));

            // The stripe in the three of column 3 blasts along row 7: (2,7), then the web, which stops it.
            Paint((3, 5), (3, 6), (4, 7));
            At(4, 7).convertedByItem = true;
            At(4, 7).ConvertToSpecialHorizon();
            Player.Run(0.5f);
            Play(4, 7, "left");
            Assert.False(web.gameObject.activeSelf);
            Assert.Contains(beyond, Manager.activeTiles);
            Assert.False(Cell(1, 7).isSpidered);
            Assert.Contains(100, Steps(scores));
        }
    }

    [Fact]
    public void ADoubleObstacleReleasesItsTileAfterTwoNeighbouringClears()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            Enter("010");
            Tile obstacle = At(0, 7);
            ((TileBlockerDoubleObstacle)obstacle.currentTile).SetInsideElementType(TileElementEnum.TileTree);
            Paint((0, 5), (1, 6), (1, 7));
            Play(0, 5, "right");
            Assert.Same(obstacle, At(0, 7));
            Assert.Equal("DoubleObstacleOne", obstacle.transform.FindChild("Sprite1").GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);

            Paint((0, 5), (1, 6), (1, 7));
            Play(0, 5, "right");
            Assert.True(Player.RunUntil(() => At(0, 7) != null && At(0, 7) != obstacle, 2f));
            Assert.Equal(TileTypeEnum.Normal, At(0, 7).tileType);
            Assert.Equal(TileElementEnum.TileTree, At(0, 7).tileElementType);
            Assert.False(obstacle.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ATimeBombCountsDownOnceAMoveAndEndsTheLevelAtZero()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            Enter("008");
            Tile bomb = At(7, 7);
            Assert.Equal("15", Label(bomb));
            PlayAway();
            Assert.Equal("14", Label(bomb));
            // The end of a move reported again (as a later cascade check does) does not tick it again.
            Manager.MergePostCheck();
            Player.Run(1f);
            Assert.True(Player.RunUntil(Still, 5f));
            Assert.Equal("14", Label(bomb));

            for (int i = 0; i < 13; i++) PlayAway();
            Assert.Equal("1", Label(bomb));
            Assert.False(ConditionManager.Instance.isGameOver);
            Paint((0, 0), (1, 0), (2, 1));
            Swap(2, 1, "up");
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
            Enter("002");
            Tile bonus = At(2, 7);
            Assert.Equal("+5", Label(bonus));
            Assert.Equal("60", GameHost.Panel<MenuPanel>()._typeCountLabel.text);
            Paint((0, 7), (1, 6), (2, 7));
            Swap(1, 6, "down");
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
            Enter("010");
            Tile tile = At(2, 7);
            TileElementEnum first = tile.tileElementType;
            PlayAway();
            TileElementEnum next = tile.tileElementType;
            Assert.NotEqual(first, next);
            Manager.MergePostCheck();
            Player.Run(1f);
            Assert.True(Player.RunUntil(Still, 5f));
            Assert.Equal(next, tile.tileElementType);

            // It goes back and forth between its two colours.
            PlayAway();
            Assert.Equal(first, tile.tileElementType);
        }
    }
}
