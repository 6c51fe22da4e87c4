/*
 * Drives the map's dialogs end to end by tapping named objects and running the player clock until
 * a panel opens or a scene loads. Each test builds its own GameHost and logs in through helpers
 * from LoginTests, such as Login, Acc, Saved and Now. It then sets up state directly in the item,
 * energy or saved level data, and checks both what the panels show and what those systems, the
 * save file and, in some tests, the game server hold afterwards. Saved level progress only shows
 * once BackToMap has rebuilt the map, so SetLevel is always followed by it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static LoginTests;

/// <summary>The map's dialogs: level info and the level start, the shop and purchases, area unlock, daily reward,
/// backpack.</summary>
public class DialogTests
{
    /// <summary>
    /// Both shortcuts call GameManager.Instance() on every read, so they reach the systems of the
    /// current host, not ones captured earlier.
    /// </summary>
    static ItemSystem Items { get { return GameManager.Instance().ItemSystem; } }
    static EnergySystem Energy { get { return GameManager.Instance().EnergySystem; } }

    /// <summary>Taps this object among others of its name (level items, clouds and receive buttons share names).</summary>
    static bool Tap(Component c)
    {
        // The added mark makes this object's name differ from its look-alikes, so Device.Tap finds
        // only it; the rename stays, and a later Tap on the same object just adds another mark.
        c.gameObject.name += "#";
        return Device.Tap(c.gameObject.name);
    }

    /// <summary>
    /// Only components whose object is active in the hierarchy count. The order is whatever
    /// FindObjectsOfType gives, which is why callers sort or pick by id.
    /// </summary>
    static T[] Open<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray(); }

    /// <summary>Loads the map again, as the end of a level does, so that it shows the saved progress.</summary>
    static void BackToMap()
    {
        // Level progress written by SetLevel only shows once the map scene is built again.
        Loader.LoadScene("UITest");
        // Waits up to 20 of player time for the UITest scene, a stopped loader and an open
        // MapPanel, then runs half a second more before any tap.
        Assert.True(Player.RunUntil(() => Application.loadedLevelName == "UITest" && !Loader.loading && GameHost.Panel<MapPanel>() != null, 20));
        Player.Run(0.5f);
    }

    static void SetLevel(string id, bool passed, int star)
    {
        // Writes straight into the saved player info: unlocked, with the given passed flag and
        // stars. Nothing on screen changes until BackToMap.
        PlayerLevelData level = ConfigContext.Instance.GetPlayerInfoByID(id);
        level.locked = false;
        level.passed = passed;
        level.star = star;
        ConfigContext.Instance.SavePlayerInfo(level);
    }

    [Fact]
    public void LevelInfoShowsItsOwnBoostersAndStartTakesTheChosenOnesAndFiveLives()
    {
        using (new GameHost())
        {
            Login();
            // Level 007 is unlocked but not passed. Its map button is TkChooseLevel-6 because
            // button indices start at zero, as the "Level 7" label confirms.
            SetLevel("007", false, 0);
            BackToMap();
            Assert.True(Device.Tap("TkChooseLevel-6"));
            LevelInfoPanel info = GameHost.Panel<LevelInfoPanel>();
            Assert.Equal("Level 7", info._levelLabel.text);
            Assert.Equal(3, Open<LevelItemComponent>().Length);
            // A level without boosters shows none, and the next level with boosters shows its own three only.
            Assert.True(Device.Tap("_closeButton"));
            Assert.True(Device.Tap("TkChooseLevel-0"));
            // The tenth of a second lets the reopened panel rebuild its booster list before it is
            // counted.
            Player.Run(0.1f);
            Assert.Empty(Open<LevelItemComponent>());
            Assert.True(Device.Tap("_closeButton"));
            Assert.True(Device.Tap("TkChooseLevel-6"));
            Player.Run(0.1f);
            LevelItemComponent[] boosters = Open<LevelItemComponent>();
            // Sorted because the boosters come back in no fixed order.
            Assert.Equal(new[] { 1, 2, 3 }, boosters.Select(b => b.id).OrderBy(i => i).ToArray());

            LevelItemComponent chosen = boosters.First(b => b.id == 2);
            Assert.True(Tap(chosen));
            // Choosing the booster makes its count label read 0.
            Assert.Equal("0", chosen._countLabel.text);
            Assert.True(Device.Tap("_startButton"));
            // Only the chosen booster, id 2, is handed to the level.
            Assert.Equal(new[] { 2 }, TileGameManager.Instance.itemDataList.Select(d => d.itemID).ToArray());
            // A fresh login has 29 lives (removing 25 leaves 4 in the next test), and Start took
            // five: 29 − 5 = 24.
            Assert.Equal(24, Energy.GetCurrentEnergyCount());
            // LastTime was written at the start, so it lies between Now − 2 and Now.
            Assert.InRange(Saved("LastTime"), Now - 2, Now);
            Assert.Equal("007", EasySaveManager.LoadString(Acc, "PlayerInfo", "CurPlayID"));
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Lv_007", 20));
        }
    }

    [Fact]
    public void StartWithFourLivesOffersTheLifeItemsPurchaseOrItsUseInsteadOfTheLevel()
    {
        using (new GameHost())
        {
            Login();
            // 29 − 25 = 4 lives are too few to start, so Start opens the purchase dialog and
            // nothing loads.
            Energy.RemoveEnergy(25);
            Assert.True(Device.Tap("TkChooseLevel-0"));
            Assert.True(Device.Tap("_startButton"));
            Player.Run(0.5f);
            Assert.NotNull(GameHost.Panel<SureBuyPanel>());
            Assert.False(Loader.loading);
            Assert.Equal(4, Energy.GetCurrentEnergyCount());
            Assert.True(Device.Tap("_closeButton"));
            // Closing the purchase also leaves the level info closed.
            Assert.Null(GameHost.Panel<LevelInfoPanel>());

            // With a FiveMoreLife owned, Start offers to use it instead of buying.
            Items.AddItem(ItemType.FiveMoreLife, 1);
            Assert.True(Device.Tap("TkChooseLevel-0"));
            Assert.True(Device.Tap("_startButton"));
            Player.Run(0.1f);
            Assert.NotNull(GameHost.Panel<SureUsePanel>());
            Assert.True(Device.Tap("_useButton"));
            // After the use the count still reads 4 and the item is gone, while the level loads.
            Assert.Equal(4, Energy.GetCurrentEnergyCount());
            Assert.Equal(0, Items.GetItemCount(ItemType.FiveMoreLife));
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Lv_001", 20));
        }
    }

    [Fact]
    public void AnItemCostingExactlyTheCoinsIsBoughtAndWithTooFewTheTipsOpenAndNoTakesBackToTheMap()
    {
        using (new GameHost())
        {
            Login();
            // 88 coins after login less 48 leave 40, the hammer's exact price.
            Items.RemoveCoin(48);
            Assert.True(Device.Tap("_shopButton"));
            Player.Run(0.1f);
            ItemComponent hammer = Open<ItemComponent>().First(i => i.itemData.type == ItemType.Hammer);
            Assert.Equal("40", hammer._itemPrice.text);
            Assert.True(Tap(hammer));
            Assert.True(Device.Tap("_buyButton"));
            Assert.Equal(0, Items.GetAllCoin());
            // The player starts with one hammer, and a purchase adds three: 1 + 3 = 4.
            Assert.Equal(4, Items.GetItemCount(ItemType.Hammer));
            Assert.Equal("0", GameHost.Panel<MapPanel>()._coinLabel.text);
            Assert.Null(GameHost.Panel<SureBuyPanel>());

            // With 0 coins the same purchase opens the coin tips instead, and the hammers stay at
            // 4.
            Assert.True(Tap(hammer));
            Assert.True(Device.Tap("_buyButton"));
            Player.Run(0.1f);
            Assert.NotNull(GameHost.Panel<TipsforBuyCoinPanel>());
            Assert.Equal(4, Items.GetItemCount(ItemType.Hammer));
            Assert.True(Device.Tap("_noButton"));
            // After No, the map is the only open panel.
            Assert.Equal("MapPanel", string.Join(",", Open<GameBasePanel>().Select(p => p.GetType().Name)));
            // The map takes touches again.
            Assert.True(Device.Tap("TkChooseLevel-0"));
            Assert.NotNull(GameHost.Panel<LevelInfoPanel>());
        }
    }

    [Fact]
    public void ACoinPackNotPaidGrantsNothingAndSaysSoAndAPaidOneGrantsItsCoinsAndTellsTheServer()
    {
        using (var server = new ServerTests.Server())
        using (var host = new GameHost(serverUrl: server.Url))
        {
            // The config (the server's, as the shipped Android one) names Unibill.
            host.Boot();
            Login(false);
            Player.Run(1f);
            Assert.True(Device.Tap("_addCoinButton"));
            // Retries the tap on the CoinComponent2 pack until the shop shows it, for up to 2.
            Assert.True(Player.RunUntil(() => Device.Tap("CoinComponent2"), 2));
            Assert.True(Device.Tap("_buyButton"));
            SureBuyPanel dialog = GameHost.Panel<SureBuyPanel>();
            // Before nextPurchaseSucceeds is set, the purchase fails: the dialog's exception label
            // opens with the network message and the coins stay at 88.
            Assert.True(Player.RunUntil(() => dialog.exceptionTran._excLabel.IsOpen, 2));
            Assert.Equal("This needs a network connection", dialog.exceptionTran._excLabel.text);
            Assert.Equal(88, Items.GetAllCoin());

            Unibiller.nextPurchaseSucceeds = true;
            Assert.True(Device.Tap("_buyButton"));
            Assert.True(Player.RunUntil(() => GameHost.Panel<SureBuyPanel>() == null, 2), "the paid purchase did not close the dialog");
            // The paid pack adds 356: 88 + 356 = 444, the figure on the map's label.
            Assert.Equal(88 + 356, Items.GetAllCoin());
            Assert.Equal("444", GameHost.Panel<MapPanel>()._coinLabel.text);
            // Polled because the server's record of the pack and money arrives after the local
            // grant.
            Assert.True(Player.RunUntil(() => GameServer.Users.Get(Acc).packs == "2_1", 5), "the server was not told");
            Assert.Equal(88 + 356, GameServer.Users.Get(Acc).money);
        }
    }

    [Fact]
    public void ACloudOpensItsAreaByStarsAndWithoutThemBuyAreaSellsItForEightCoins()
    {
        using (var server = new ServerTests.Server())
        using (var host = new GameHost(serverUrl: server.Url))
        {
            host.Boot();
            Login(false);
            // Levels 001 and 002 give 1 + 3 = 4 stars, enough for area two, so its cloud opens
            // without BuyAreaPanel.
            SetLevel("001", true, 1);
            SetLevel("002", true, 3);
            BackToMap();
            CloudLock cloud = Open<CloudLock>().Single(c => c.area == "02");
            Assert.True(Tap(cloud));
            Assert.Null(GameHost.Panel<BuyAreaPanel>());
            Assert.Equal(1, ConfigContext.Instance.gameLevelData.areaTwo);
            // The server's area_lock string follows, with its second entry now 1.
            Assert.True(Player.RunUntil(() => GameServer.Users.Get(Acc).area_lock == "1_1,2_1,3_0,4_0,5_0", 5));
            Assert.True(Player.RunUntil(() => !cloud.locked, 5));
            // Opening an area by stars costs no coins.
            Assert.Equal(88, Items.GetAllCoin());

            // Area three wants 8 stars: 2 are short, so the coins buy it.
            SetLevel("004", true, 2);
            BackToMap();
            Assert.True(Tap(Open<CloudLock>().Single(c => c.area == "03")));
            // Level 004 adds 2 stars for 4 + 2 = 6, and 8 − 6 = 2 is the figure in the label.
            Assert.Equal("Collect 2 more stars to unlock", GameHost.Panel<BuyAreaPanel>()._needStarsLabel.text);
            Assert.True(Device.Tap("_buyButton"));
            // Buying the area costs 8: 88 − 8 = 80.
            Assert.Equal(80, Items.GetAllCoin());
            Assert.Equal(1, ConfigContext.Instance.gameLevelData.areaThree);
            Assert.Null(GameHost.Panel<BuyAreaPanel>());
            Assert.True(Player.RunUntil(() => GameServer.Users.Get(Acc).area_lock == "1_1,2_1,3_1,4_0,5_0", 5));
        }
    }

    [Fact]
    public void DailyRewardOpensWithTodayAvailableLaterDaysNotYetAndReceivingPaysItsCoins()
    {
        using (var server = new ServerTests.Server())
        using (var host = new GameHost(serverUrl: server.Url))
        {
            host.Boot();
            Login(false);
            // The daily reward opens by itself after login.
            Assert.True(Player.RunUntil(() => GameHost.Panel<DailyLandingPanel>() != null, 5), "the daily reward did not open");
            // Sorted by day so that index 0 is day one.
            DailyGiftComponent[] days = Open<DailyGiftComponent>().OrderBy(d => d.dailyGiftData.day).ToArray();
            Assert.Equal(7, days.Length);
            // Available: the button takes touches; not yet: neither touches nor the check mark; received: the check mark.
            Func<DailyGiftComponent, string> state = d => d._receiveButton.collider.enabled ? "available"
                : d._receiveButton._enableSprite.enabled ? "received" : "not yet";
            // Day one is available and the six after it are not yet.
            Assert.Equal(new[] { "available" }.Concat(Enumerable.Repeat("not yet", 6)), days.Select(state));
            Assert.Equal("50", days[0].GetComponentInChildren<GiftComponent>()._giftLabel.text);

            Assert.True(Tap(days[0]._receiveButton));
            // Receiving pays the 50 shown: 88 + 50 = 138.
            Assert.True(Player.RunUntil(() => Items.GetAllCoin() == 88 + 50, 5), "the gift was not paid");
            // The server's reward_n moves on to 2.
            Assert.Equal(2, GameServer.Users.Get(Acc).reward_n);
            Assert.True(Device.Tap("_closeButton"));
            // Reopened from the map's button, the panel now shows day one as received.
            Assert.True(Device.Tap("_dailyLoadButton"));
            Player.Run(0.1f);
            days = Open<DailyGiftComponent>().OrderBy(d => d.dailyGiftData.day).ToArray();
            Assert.Equal(new[] { "received" }.Concat(Enumerable.Repeat("not yet", 6)), days.Select(state));
        }
    }

    [Fact]
    public void BackpackListsTheOwnedItemsAndALifeItemIsUsedUnlessTheLivesAreFull()
    {
        using (new GameHost())
        {
            Login();
            Items.AddItem(ItemType.FiveMoreLife, 1);
            Assert.True(Device.Tap("_backPackButton"));
            Player.Run(0.1f);
            LevelItemComponent[] bag = Open<LevelItemComponent>();
            // 13 entries, 11 of which show a count label of "1".
            Assert.Equal(13, bag.Length);
            Assert.Equal(11, bag.Count(i => i._countLabel.IsOpen && i._countLabel.text == "1"));
            LevelItemComponent life = bag.Single(i => i.itemType == ItemType.FiveMoreLife);

            // A view-only item: its Use takes no touch, and Close closes the dialog on the map.
            Assert.True(Tap(bag.Single(i => i.itemType == ItemType.Hammer)));
            Assert.False(Device.Tap("_useButton"));
            Assert.True(Device.Tap("_closeButton"));
            // Closing leaves no SureUsePanel, and the hammer count stays at 1.
            Assert.Null(GameHost.Panel<SureUsePanel>());
            Assert.Equal(1, Items.GetItemCount(ItemType.Hammer));

            Assert.True(Tap(life));
            Assert.True(Device.Tap("_useButton"));
            // With full lives, Use on the life item only opens the confirmation; the item is kept.
            Assert.NotNull(GameHost.Panel<SureUsePanel>());
            Assert.Equal(1, Items.GetItemCount(ItemType.FiveMoreLife));

            // 29 − 9 = 20 lives. Using the item brings them to 25 and leaves none of it.
            Energy.RemoveEnergy(9);
            Assert.True(Device.Tap("_useButton"));
            Assert.Null(GameHost.Panel<SureUsePanel>());
            Assert.Equal(25, Energy.GetCurrentEnergyCount());
            Assert.Equal(0, life.ItemCount);
            Assert.True(Device.Tap("_closeButton"));
            // The map's label shows the new lives once the backpack closes.
            Assert.Equal("25", GameHost.Panel<MapPanel>()._livesLabel.text);
        }
    }

    [Fact]
    public void InALevelACoinPackCancelledUnderTheShopLeavesTheBoardLockedUntilTheShopCloses()
    {
        using (new GameHost())
        {
            // Enters the level directly, without the login or map used above.
            Board.EnterLevel();
            Assert.True(Device.Tap("_addCoinButton"));
            Assert.True(Player.RunUntil(() => Device.Tap("CoinComponent1"), 2));
            Assert.NotNull(GameHost.Panel<SureBuyPanel>());
            Assert.True(Device.Tap("_closeButton"));
            Assert.NotNull(GameHost.Panel<ShopPanel>());
            // While the shop stays open after the cancelled pack, the board is CantMoveTiles; only
            // closing the shop sets it back to None.
            Assert.Equal(GameStateEnum.CantMoveTiles, Board.Manager.gameStateEnum);
            Assert.True(Device.Tap("_closeButton"));
            Assert.Equal(GameStateEnum.None, Board.Manager.gameStateEnum);
        }
    }

    [Fact]
    public void AfterTheLastLevelTheMapShowsTheClearanceWhichClosesBackToTheMap()
    {
        using (new GameHost())
        {
            Login();
            // As the win screen's Next leaves it after level 120.
            TileGameManager.Instance.currentID = "120";
            // With the current and played ids at 120 and isNewStart set, the reloaded map opens
            // ClearancePanel and clears isNewStart.
            TileGameManager.Instance.isNewStart = true;
            ConfigContext.Instance.gameLevelData.curPlayID = "120";
            BackToMap();
            Assert.True(Player.RunUntil(() => GameHost.Panel<ClearancePanel>() != null, 2));
            Assert.False(TileGameManager.Instance.isNewStart);
            Assert.True(Device.Tap("_closeButton"));
            // The map takes touches again once the clearance closes.
            Assert.True(Device.Tap("TkChooseLevel-0"));
            Assert.NotNull(GameHost.Panel<LevelInfoPanel>());
        }
    }
}
