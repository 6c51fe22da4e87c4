/*
 * Checks saved player state from end to end: lives refilled by elapsed time, items and coins,
 * parsing of the level config, and area unlocking. Each test starts a GameHost, logs in, acts on
 * the game's systems, and asserts both the in-memory values and what was written to the save
 * folder. Several tests then open a second GameHost on the same data folder to show that the state
 * survives a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LoginTests;

public class PlayerDataTests
{
    /// <summary>
    /// Read afresh on each access rather than cached, so inside the nested hosts these reach
    /// whatever GameManager.Instance() returns at that moment.
    /// </summary>
    static EnergySystem Energy { get { return GameManager.Instance().EnergySystem; } }
    static ItemSystem Items { get { return GameManager.Instance().ItemSystem; } }

    /// <summary>Logs in on a folder whose saved lives and last refill time were set beforehand.</summary>
    static void LoginWithLives(int lives, int lastTime)
    {
        // Written before Login so the catch-up on login starts from these values.
        EasySaveManager.SaveInt(lives, Acc, "PlayerInfo", "Energy");
        EasySaveManager.SaveInt(lastTime, Acc, "PlayerInfo", "LastTime");
        Login();
    }

    [Fact]
    public void LivesCaughtUpForTimeAwayStopAtTheCap()
    {
        using (new GameHost())
        {
            // 300 * 50 is fifty refill periods, far more than needed to reach the cap from 20. The
            // count ends at 29 and no countdown is left running.
            LoginWithLives(20, Now - 300 * 50);
            Assert.Equal(29, Energy.GetCurrentEnergyCount());
            Assert.Equal(29, Saved("Energy"));
            Assert.False(Energy.inCountingDownEnergy);
        }
    }

    [Fact]
    public void ARolledBackClockGrantsNoLivesAndTheCountdownWaits()
    {
        using (new GameHost())
        {
            // A refill time 1000 s in the future, as after the device clock is set back.
            int future = Now + 1000;
            LoginWithLives(20, future);
            Player.Run(3f);
            // Negative elapsed time grants nothing: lives stay at 20, the saved time is not moved,
            // and the countdown still runs.
            Assert.Equal(20, Energy.GetCurrentEnergyCount());
            Assert.Equal(future, Saved("LastTime"));
            Assert.True(Energy.inCountingDownEnergy);
        }
    }

    [Fact]
    public void LivesSpentAreCountedDownAndRefilledOneEvery300Seconds()
    {
        using (new GameHost())
        {
            Login();
            // As a level start does: five lives spent and the countdown started, here 300 s ago.
            Energy.RemoveEnergy(5);
            int start = Now - 300;
            EasySaveManager.SaveInt(start, Acc, "PlayerInfo", "LastTime");
            Energy.CountDownEnergy();
            // The starting 29 lives minus 5 gives 24, saved at once.
            Assert.Equal(24, Saved("Energy"));
            Assert.True(Player.RunUntil(() => Energy.GetCurrentEnergyCount() == 25, 2f));
            Assert.Equal(25, Saved("Energy"));
            // The refill time advances by exactly one period from the old start, not to the
            // current time.
            Assert.Equal(start + 300, Saved("LastTime"));
            // Three more seconds bring no second life, because the next one is due 300 s after
            // start + 300.
            Player.Run(3f);
            Assert.Equal(25, Energy.GetCurrentEnergyCount());
            Assert.True(Energy.inCountingDownEnergy);
        }
    }

    [Fact]
    public void ItemsAndCoinsAddedAndUsedAreKeptAcrossARestart()
    {
        using (var host = new GameHost())
        {
            Login();
            Items.AddItem(ItemType.Hammer, 2);
            Items.AddGiftItem(ItemType.FiveMoreLife);
            Items.AddCoin(50);
            Items.RemoveCoin(30);
            Energy.RemoveEnergy(10);
            Items.UseItem(ItemType.FiveMoreLife, new ItemStateDate());
            Items.UseItem(ItemType.SwappingItem, new ItemStateDate());
            // 29 − 10 = 19, plus 5 from the gift item gives 24.
            Assert.Equal(24, Energy.GetCurrentEnergyCount());
            // Using the swap item hands it to the board, whose single entry has itemID 8.
            Assert.Equal(8, Object.FindObjectOfType<TileGameManager>().itemDataList.Single().itemID);

            using (new GameHost(dataDir: host.DataDir))
            {
                Login();
                // The one hammer in a fresh backpack (see the next test) plus two makes 3.
                Assert.Equal(3, Items.GetItemCount(ItemType.Hammer));
                Assert.False(Items.HasItem(ItemType.FiveMoreLife));
                Assert.False(Items.HasItem(ItemType.SwappingItem));
                // A fresh account holds 88 coins, since 88 + 50 − 30 = 108.
                Assert.Equal(108, Items.GetAllCoin());
                Assert.Equal(24, Energy.GetCurrentEnergyCount());
                // The backpack is saved as a comma list of id_count pairs. With the swap item
                // spent, no 8_ entry is left.
                Assert.Equal("1_1,2_1,3_1,4_3,5_1,6_1,7_1,9_1,12_1", EasySaveManager.LoadString(Acc, "PlayerInfo", "Item"));
            }
        }
    }

    [Fact]
    public void BackpackKeepsItemsThatDoNotStackOnReload()
    {
        using (var host = new GameHost())
        {
            Login();
            // Set before adding, so both copies go in under the non-stacking rule.
            Items.GetItemDataByType(ItemType.FiveMoreLife).isOverlapping = false;
            Items.AddItem(ItemType.FiveMoreLife, 2);
            Assert.True(Items.HasItem(ItemType.FiveMoreLife));

            using (new GameHost(dataDir: host.DataDir))
            {
                Player.LoadScene("StartGame");
                Player.Run(0.1f);
                // The flag is set again in the second host before Login(false) reads the saved
                // backpack.
                Items.GetItemDataByType(ItemType.FiveMoreLife).isOverlapping = false;
                Login(false);
                Assert.True(Items.HasItem(ItemType.FiveMoreLife));
                // Hammers are untouched and keep the fresh count of 1.
                Assert.Equal(1, Items.GetItemCount(ItemType.Hammer));
            }
        }
    }

    [Fact]
    public void LevelInfoIsParsedFromLevelConfigAndKeptWholeByTheCache()
    {
        using (var host = new GameHost())
        {
            host.Boot();
            CheckLevelInfo();
            // A second boot on the same folder must give identical values through the cache.
            using (var again = new GameHost(dataDir: host.DataDir))
            {
                again.Boot();
                CheckLevelInfo();
            }
        }
    }

    static void CheckLevelInfo()
    {
        LevelInfoData collect = ConfigContext.Instance.GetLevelInfoByID("003");
        Assert.Equal("25", collect.levelTarget[ConditionEnum.Moves]);
        Assert.Equal("11/15;12/15", collect.levelTarget[ConditionEnum.Collect]);
        Assert.Equal(new[] { "OneStar:1000", "TwoStar:2000", "ThreeStar:3000" }, collect.starStage.Select(s => s.starType + ":" + s.starScore));
        Assert.Equal("002", collect.preId);
        Assert.Equal("004", collect.nextId);
        LevelInfoData battle = ConfigContext.Instance.GetLevelInfoByID("006");
        Assert.Equal(LevelEnum.Battle, battle.levelType);
        // The drops flatten to type,count pairs: (7,4), (4,2), (6,4).
        Assert.Equal(new[] { 7, 4, 4, 2, 6, 4 }, battle.dropItemList.SelectMany(i => new[] { (int)i.itemType, i.itemCount }));
        Assert.Equal(new[] { 3, 4, 3 }, battle.evilnessAttackList);
    }

    [Fact]
    public void TheNextAreaOpensOnceTheStarsReachTheTarget()
    {
        using (var host = new GameHost())
        {
            Login();
            ConfigContext config = ConfigContext.Instance;
            // The area of level 003 starts closed (0), with a target of 4 stars.
            Assert.Equal(0, config.GetOpenValueByID("003"));
            Assert.Equal(4, config.GetTargetStars());
            config.SavePlayerInfo(new PlayerLevelData { id = "001", star = 3, highScore = 3500, locked = false, passed = true });
            Assert.True(config.GetCurrentStarsSum() < config.GetTargetStars());
            config.SavePlayerInfo(new PlayerLevelData { id = "002", star = 1, highScore = 1600, locked = false, passed = true });
            // 3 + 1 = 4 stars reaches the target of 4.
            Assert.True(config.GetCurrentStarsSum() >= config.GetTargetStars());
            config.OpenAreaByID("003");
            Assert.Equal(1, Saved("AreaTwo"));

            using (new GameHost(dataDir: host.DataDir))
            {
                Login();
                Assert.Equal(1, ConfigContext.Instance.GetOpenValueByID("003"));
                Assert.Equal(4, ConfigContext.Instance.GetCurrentStarsSum());
                // With area 003 open, the target moves on to 8 while the star sum stays at 4.
                Assert.Equal(8, ConfigContext.Instance.GetTargetStars());
            }
        }
    }
}
