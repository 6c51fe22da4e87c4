/*
 * Uses boosters from the HUD's bar, chosen before a level, and offered when moves run out, and
 * checks what each does to the board, the item counts, the coins and the moves shown. Use taps a
 * bar button and then the containers it targets, waiting until the board is still and the state is
 * None. Lay and Paint from the Board helpers set tile colours, so every swap makes a known match.
 * Two tests move items dropped in level 005 and the guide of level 001 through their steps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Board;

/// <summary>Boosters used from the HUD's bar (LevelItemComponent-0..5: FiveMoreSteps, Hammer, H stick, V stick, cross
/// stick, swap) or chosen before a level, items dropped onto the board, and a tutorial guide.</summary>
public class ItemTests
{
    static ItemSystem Items { get { return GameManager.Instance().ItemSystem; } }
    static string MovesLeft() { return GameHost.Panel<MenuPanel>()._typeCountLabel.text; }

    /// <summary>Taps the booster button (none for -1), then the tiles it asks for, and runs until the board is still.</summary>
    static void Use(int button, params (int c, int r)[] cells)
    {
        // A button of -1 skips the bar, so Use can tap cells alone.
        Assert.True(button < 0 || Device.Tap("LevelItemComponent-" + button));
        // Containers are named Container_column_row.
        foreach (var cell in cells) Assert.True(Device.Tap("Container_" + cell.c + "_" + cell.r));
        // Waits for the board and the state both, since a booster's effect may end with falling
        // tiles.
        Assert.True(Player.RunUntil(() => Settled() && Manager.gameStateEnum == GameStateEnum.None, 5f));
    }

    [Fact]
    public void TheTargetingBoostersActOnTheTileTappedAfterThem()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            // EnterLevel returns the list that collects the score of each scoring event; the last
            // entry is read below.
            List<int> scores = EnterLevel();
            Lay("12345", "23451", "34512", "45123", "66161");

            Tile hit = At(2, 2);
            // The hammer removes the tapped tile, scores 60 and spends the only hammer.
            Use(1, (2, 2));
            Assert.DoesNotContain(hit, Manager.activeTiles);
            Assert.Equal(60, scores.Last());
            Assert.Equal(0, Items.GetItemCount(ItemType.Hammer));

            Lay("12345", "23451", "34512", "45123", "66161");
            // The horizontal stick makes (0,0) a horizontal stripe, the vertical one (4,0) a
            // vertical stripe, and the cross stick (0,3) a T.
            Use(2, (0, 0));
            Use(3, (4, 0));
            Use(4, (0, 3));
            Assert.Equal(TileTypeEnum.SpecialHorizon, At(0, 0).tileType);
            Assert.Equal(TileTypeEnum.SpecialVertical, At(4, 0).tileType);
            Assert.Equal(TileTypeEnum.MatchT, At(0, 3).tileType);

            // The swap booster exchanges two tiles that are not neighbours.
            Tile a = At(1, 1), b = At(3, 1);
            Use(5, (1, 1), (3, 1));
            Assert.Same(b, At(1, 1));
            Assert.Same(a, At(3, 1));
            foreach (ItemType t in new[] { ItemType.HorizontalMagicStick, ItemType.VerticalMagicStick, ItemType.CrossMagicStick, ItemType.SwappingItem })
                Assert.Equal(0, Items.GetItemCount(t));
            // None of the boosters spent a move.
            Assert.Equal("20", MovesLeft());
        }
    }

    /// <summary>
    /// The first item tile on the board, or null.
    /// </summary>
    static Tile Item() { return Manager.activeTiles.FirstOrDefault(t => t.tileType == TileTypeEnum.Item); }

    [Fact]
    public void ItemsDropAfterSomeMovesFallWithTheTilesAndAreCollectedAtTheBottom()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel("005", Scenes.Columns); // drops 3 apples then 3 carrots, to be collected
            // No item is on the board before any of the four matches; after the fourth, an apple
            // has dropped.
            for (int i = 0; i < 4; i++)
            {
                Assert.Null(Item());
                // With these three cells painted alike, moving (2,3) down lines up three in row 4.
                Paint((0, 4), (1, 4), (2, 3));
                Swap(2, 3, "down");
                Assert.True(Player.RunUntil(Settled, 5f));
            }
            Tile item = Item();
            Assert.Equal(ItemTypeEnum.Apple, item.itemType);
            Assert.Equal(1, Manager.currentItemInScreen);
            // Among the collect counters, the apple one with a label reads 3 still to collect.
            CollectComponent apples = Object.FindObjectsOfType<CollectComponent>().First(cc => cc.typeEnum == ItemTypeEnum.Apple && cc._collLabel.text != "");
            Assert.Equal("3", apples._collLabel.text);

            // The item changes places with the tile below it (dragged itself, or that tile is), which then matches.
            string moves = MovesLeft();
            Assert.Same(item, At(0, 0));
            // The item goes from row 0 to row 4, one row per swap. On even rows it is dragged
            // down; on odd rows the tile below is dragged up. Either way the tile that lands at
            // (0,r) matches the painted (1,r) and (2,r).
            for (int r = 0; r < Size - 1; r++)
            {
                Paint((0, r + 1), (1, r), (2, r));
                if (r % 2 == 0) Swap(0, r, "down"); else Swap(0, r + 1, "up");
                Assert.True(Player.RunUntil(Settled, 5f));
            }
            // At the bottom row the item leaves the board and the apple counter drops from 3 to 2.
            Assert.DoesNotContain(item, Manager.activeTiles);
            Assert.Equal("2", apples._collLabel.text);
            // currentItemInScreen stays equal to the number of item tiles still on the board.
            Assert.Equal(Manager.activeTiles.Count(t => t.tileType == TileTypeEnum.Item), Manager.currentItemInScreen);
            // Each of the Size − 1 = 4 swaps cost a move.
            Assert.Equal((int.Parse(moves) - (Size - 1)).ToString(), MovesLeft());

            // A swap of an item that matches nothing goes back and is not counted.
            Tile second = Item();
            Paint();
            TileContainerBase cell = second.GetCurrentContainer();
            // Drags toward whichever side has a neighbour.
            Assert.True(Device.Drag(cell.name, cell.neighborLeft != null ? "left" : "right"));
            // Waits until the move has begun, so the settle that follows is the return and not the
            // state before the drag.
            Assert.True(Player.RunUntil(() => Manager.inMoveState, 1f));
            Assert.True(Player.RunUntil(Settled, 5f));
            // The item is back in its own container.
            Assert.Same(cell, second.GetCurrentContainer());
        }
    }

    /// <summary>
    /// True when, among Step1 to Step{childCount}, only Step{n} is active; n = 0 means none is.
    /// </summary>
    static bool Step(GuideManager guide, int n)
    {
        return Enumerable.Range(1, guide.stepTransfrom.childCount).All(i => guide.stepTransfrom.FindChild("Step" + i).gameObject.activeSelf == (i == n));
    }

    [Fact]
    public void TheGuideOfTheFirstLevelLeadsItsSwapsAndThenFreesTheBoosters()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel("001", Scenes.Columns);
            Assert.True(Player.RunUntil(() => GuideManager.Instance() != null && GuideManager.Instance().currentStep == 1, 5f));
            GuideManager guide = GuideManager.Instance();
            MenuPanel menu = GameHost.Panel<MenuPanel>();
            Assert.True(Step(guide, 1));
            // The guide's text for step 1 is shown, and the bar's boosters take no touch.
            Assert.Equal(Language.Get("Guide.1"), menu._guideLabel.text);
            Assert.False(Device.Tap("LevelItemComponent-1"));

            // A drag on a masked tile is not taken; the open tile's swap makes a three and the next step shows.
            Tile masked = At(2, 6);
            Assert.True(Device.Drag("Container_2_6", "down"));
            Player.Run(1f);
            Assert.Same(masked, At(2, 6));
            // The refused drag spent no move.
            Assert.Equal("20", MovesLeft());
            Swap(1, 6, "down");
            // The open tile's swap moves the guide to step 2.
            Assert.True(Player.RunUntil(() => guide.currentStep == 2, 5f));
            Assert.True(Step(guide, 2));
            Assert.Equal(Language.Get("Guide.2"), menu._guideLabel.text);

            // The last step's swap ends the guide: masks, camera and text go, the boosters take touches again.
            Swap(7, 6, "down");
            Assert.True(Player.RunUntil(() => !guide.camera.activeSelf, 5f));
            Assert.True(Step(guide, 0));
            Assert.False(menu._guideGroup.gameObject.activeSelf);
            // The guide's two swaps left 18 of the 20 moves.
            Assert.Equal("18", MovesLeft());
            Assert.True(Player.RunUntil(Settled, 5f));
            // After the guide, the hammer works and its only one is spent.
            Use(1, (4, 4));
            Assert.Equal(0, Items.GetItemCount(ItemType.Hammer));
        }
    }

    [Fact]
    public void BoostersChosenBeforeALevelApplyWhenItStarts()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            // Set here because no EnterLevel runs to set the board size.
            Size = Scenes.Columns;
            LoginTests.Login();
            // Opens level 007's info directly, as the map does for its button.
            PanelController.DisplayPanel(UIPanelEnum.LevelInfoPanel, new WindowInfo { levelInfoData = ConfigContext.Instance.GetLevelInfoByID("007"), id = "007" });
            Assert.True(Player.RunUntil(() => GameHost.Panel<LevelInfoPanel>() != null, 2f));
            // The three share one name: the touch names each by its place.
            LevelItemComponent[] boosters = GameHost.Panel<LevelInfoPanel>().GetComponentsInChildren<LevelItemComponent>();
            Assert.Equal(new[] { ItemType.EnergyBallFiveDestroyer, ItemType.RandomDestroyer, ItemType.RaiseTenPerDestroyer }, boosters.Select(b => b.itemType));
            // Choosing all three boosters before Start.
            for (int i = 0; i < boosters.Length; i++) Assert.True(Device.Tap(boosters[i].name + "@" + i));
            Assert.True(Device.Tap("_startButton"));
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Lv_007" && !Loader.loading
                && Manager.gameStateEnum == GameStateEnum.None && !Manager.moveLock, 15f));
            Player.Run(1f);
            Assert.True(Player.RunUntil(Settled, 5f));

            // The energy ball turns a tile into a rainbow, the random destroyer one into a T and one into a stripe.
            var types = Manager.activeTiles.Select(t => t.tileType).ToList();
            Assert.Equal(1, types.Count(t => t == TileTypeEnum.MatchFive));
            Assert.Equal(1, types.Count(t => t == TileTypeEnum.MatchT));
            Assert.Equal(1, types.Count(t => t == TileTypeEnum.SpecialHorizon || t == TileTypeEnum.SpecialVertical));
            // Each chosen booster's count is 0 once the level has begun.
            Assert.All(boosters, b => Assert.Equal(0, Items.GetItemCount(b.itemType)));

            // The score booster adds a tenth to the score of a won level.
            Paint((0, 0), (1, 0), (2, 1));
            Swap(2, 1, "up");
            Assert.True(Player.RunUntil(Settled, 5f));
            int score = int.Parse(GameHost.Panel<MenuPanel>()._scoreLabel.text);
            Assert.True(score > 0);
            // Ends the level as won without playing it out.
            ConditionManager.Instance.EndGameDirectly(true);
            Assert.True(Player.RunUntil(() => GameHost.Panel<WinTipsPanel>() != null, 3f));
            // A tenth is added and rounded: a score of 120 becomes 120 + 12 = 132.
            Assert.Equal((score + Mathf.RoundToInt(score * 0.1f)).ToString(), GameHost.Panel<MenuPanel>()._scoreLabel.text);
        }
    }

    /// <summary>
    /// The count the HUD's button holds, not the stored count.
    /// </summary>
    static int Shown(int button) { return Device.Find("LevelItemComponent-" + button).GetComponent<LevelItemComponent>().ItemCount; }

    [Fact]
    public void ABoosterThePlayerHasNoneOfOpensThePurchaseDialogInstead()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            // Uses the only hammer, so the next tap on its button has none to use.
            Use(1, (2, 2));
            Assert.True(Device.Tap("LevelItemComponent-1"));
            Assert.True(Player.RunUntil(() => GameHost.Panel<SureBuyPanel>() != null, 1f));
            // The purchase opens instead, and the hammer mode is not entered.
            Assert.NotEqual(GameStateEnum.UseHammerItem, Manager.gameStateEnum);

            // 88 coins buy three hammers for 40.
            Assert.True(Device.Tap("_buyButton"));
            Assert.True(Player.RunUntil(() => GameHost.Panel<SureBuyPanel>() == null, 1f));
            // The button shows the three bought, and 88 − 40 = 48 coins remain.
            Assert.Equal(3, Shown(1));
            Assert.Equal("48", GameHost.Panel<MenuPanel>()._coinLabel.text);
            Use(1, (0, 0));
            // One of the three is used: 3 − 1 = 2.
            Assert.Equal(2, Items.GetItemCount(ItemType.Hammer));

            // The cross sticks cost 60: the purchase sends the player to buy coins.
            Use(4, (0, 0));
            // Uses the owned cross stick first, so this tap goes to the purchase.
            Assert.True(Device.Tap("LevelItemComponent-4"));
            Assert.True(Player.RunUntil(() => GameHost.Panel<SureBuyPanel>() != null, 1f));
            Assert.True(Device.Tap("_buyButton"));
            Assert.True(Player.RunUntil(() => GameHost.Panel<TipsforBuyCoinPanel>() != null, 1f));
            Assert.Equal(0, Items.GetItemCount(ItemType.CrossMagicStick));
            // 48 coins are below the 60 price, so the coin tips open and nothing changes.
            Assert.Equal(48, Items.GetAllCoin());
        }
    }

    [Fact]
    public void OutOfMovesTheOwnedContinueItemIsOfferedAndUsed()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            // 19 of the 20 moves are counted, so the swap below is the last.
            Manager.IncreaseMoveCount(19);
            Lay("12345", "23451", "34512", "45123", "66161");
            Swap(2, 4, "right");
            Assert.True(Player.RunUntil(() => GameHost.Panel<SureUsePanel>() != null, 5f));
            Assert.True(Device.Tap("_useButton"));
            Assert.True(Player.RunUntil(() => GameHost.Panel<SureUsePanel>() == null, 1f));
            // The owned FiveMoreSteps gives 5 moves, is spent, and the board takes swaps again.
            Assert.Equal("5", MovesLeft());
            Assert.Equal(0, Items.GetItemCount(ItemType.FiveMoreSteps));
            Assert.Equal(GameStateEnum.None, Manager.gameStateEnum);
        }
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel("006"); // a battle: out of moves the hamster may come back with more moves
            // 29 moves are counted, so the swap below is the battle's last.
            Manager.IncreaseMoveCount(29);
            Lay("12345", "23451", "34512", "45123", "66161");
            Swap(2, 4, "right");
            Assert.True(Player.RunUntil(() => GameHost.Panel<SureUsePanel>() != null, 5f));
            Assert.True(Device.Tap("_useButton"));
            Assert.True(Player.RunUntil(() => GameHost.Panel<SureUsePanel>() == null, 1f));
            // Reviving brings the moves to 30 and spends the ResurrectionInGame.
            Assert.Equal("30", MovesLeft());
            Assert.Equal(0, Items.GetItemCount(ItemType.ResurrectionInGame));
        }
    }

    [Fact]
    public void ALostLevelWithTooFewLivesToReplaySellsALifeThatIsUsedAtOnce()
    {
        using (new GameHost())
        {
            EnterLevel();
            EnergySystem lives = GameManager.Instance().EnergySystem;
            // Removes every life, so a retry cannot be paid with lives.
            lives.RemoveEnergy(lives.GetCurrentEnergyCount());
            ConditionManager.Instance.EndGameDirectly(false);
            Assert.True(Player.RunUntil(() => GameHost.Panel<LoseTipsPanel>() != null, 3f));
            Assert.True(Device.Tap("_sureButton") && Player.RunUntil(() => GameHost.Panel<SureBuyPanel>() != null, 1f));
            // Buying the life starts the reload at once.
            Assert.True(Device.Tap("_buyButton") && Loader.loading);
            Assert.True(Player.RunUntil(() => !Loader.loading && GameHost.Panel<MenuPanel>() != null, 15f));
            // The life cost 60 of the 88 coins: 88 − 60 = 28.
            Assert.Equal(28, Items.GetAllCoin());
            Assert.Equal(0, lives.GetCurrentEnergyCount()); // five lives, five spent on the replay
        }
    }
}
