/*
 * Plays out level endings with the Board helpers. LastMove lays a fixed 5 x 5 pattern, advances
 * the move counter to one short of the limit, adds score, and swaps to make a three, so the level
 * is judged on that swap. Each test sets Random.seed to 1 before entering so refills repeat.
 * Open<T> then waits for the resulting panel, and the test taps through win, lose and continue
 * dialogs. Finally it checks saved progress, lives, coins and the scene loaded after; Playable
 * waits for a reloaded level to accept swaps again.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Board;

/// <summary>The end of a level on the start's 5 x 5 board: its goals judged, the continue offers, the win and lose
/// screens, the progress saved and the map after. The level's counters are moved on to its last move.</summary>
public class EndingTests
{
    /// <summary>
    /// Fails with the panel's class name if it is not open within the time, 30 by default.
    /// </summary>
    static T Open<T>(float seconds = 30f) where T : GameBasePanel
    {
        Assert.True(Player.RunUntil(() => GameHost.Panel<T>() != null, seconds), typeof(T).Name + " did not open");
        return GameHost.Panel<T>();
    }

    /// <summary>
    /// Fails with the tapped name as the message when nothing takes the touch.
    /// </summary>
    static void Tap(string name) { Assert.True(Device.Tap(name), name); }
    static int Lives { get { return GameManager.Instance().EnergySystem.GetCurrentEnergyCount(); } }
    static int Coins { get { return GameManager.Instance().ItemSystem.GetAllCoin(); } }
    static PlayerLevelData Saved(string id) { return ConfigContext.Instance.GetPlayerInfoByID(id); }
    static MenuPanel Hud { get { return GameHost.Panel<MenuPanel>(); } }

    /// <summary>The level's moves made but the last (none in a timed level) and the score reached, then a swap
    /// that makes a three.</summary>
    static void LastMove(int score = 0, bool allMoves = true)
    {
        // The same rows the ItemTests lay; the swap below is the one that makes the three.
        Lay("12345", "23451", "34512", "45123", "66161");
        string moves;
        // A timed level has no Moves goal, so its counter is left alone. With a Moves goal of
        // "20", 19 moves are counted and the swap is the twentieth.
        if (allMoves && Manager.levelInfoData.levelTarget.TryGetValue(ConditionEnum.Moves, out moves))
            Manager.IncreaseMoveCount(int.Parse(moves) - 1);
        // Score is added before the swap, so the swap's own points come on top of it.
        Manager.IncreaseScoreCount(score);
        Swap(2, 4, "right");
    }

    /// <summary>Runs until the level (re)loaded and takes swaps.</summary>
    static void Playable(string id)
    {
        // A level counts as playable once it is loaded, the loader has stopped, the state is None
        // and moves are unlocked; up to 15 is allowed for the load.
        Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Lv_" + id && !Loader.loading
            && Manager.gameStateEnum == GameStateEnum.None && !Manager.moveLock, 15f), "Lv_" + id + " is not playable");
        Player.Run(1f);
        // After a second of play, waits for the board to settle so the first swap is taken.
        Assert.True(Player.RunUntil(Settled, 5f));
    }

    /// <summary>
    /// Counts the active star objects whose names begin with showStar.
    /// </summary>
    static int StarsShown { get { return Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("showStar") && t.gameObject.activeInHierarchy); } }

    [Fact]
    public void AWinShowsStarsAndScoreSavesItOpensTheNextLevelAndTheMapMovesOnToItsLevelInfo()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            int lives = Lives;
            // 1900 plus the last swap's points give the two stars asserted below, with thresholds
            // at 1000, 2000 and 3000 as the star test shows.
            LastMove(1900);
            WinTipsPanel win = Open<WinTipsPanel>();
            Player.Run(2f);
            Assert.Equal(2, StarsShown);
            Assert.Equal(Hud._scoreLabel.text, win._scoreLabel.text);
            PlayerLevelData one = Saved("001");
            // The saved high score is the score on the win screen.
            Assert.Equal(int.Parse(win._scoreLabel.text), one.highScore);
            Assert.Equal(2, one.star);
            Assert.True(one.passed);
            // The star count is written to the save file as well, under the account and level.
            Assert.Equal("2", EasySaveManager.LoadDic(LoginTests.Acc, "001", "001")["star"]);
            Assert.False(Saved("002").locked);
            // The win adds 5 lives.
            Assert.Equal(lives + 5, Lives);

            Tap("_nextButton");
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "UITest" && !Loader.loading, 10f));
            Transform marker = GameObject.Find("PlayerSelf").transform;
            Player.Run(2f);
            // On the map the marker first sits on level one's button, then moves to level two's
            // before its level info opens; 40 is allowed for that.
            Assert.True(Vector3.Distance(GameObject.Find("TkChooseLevel-0").transform.position, marker.position) < 0.5f);
            Assert.Equal("Level 2", Open<LevelInfoPanel>(40f)._levelLabel.text);
            Assert.True(Vector3.Distance(GameObject.Find("TkChooseLevel-1").transform.position, marker.position) < 0.5f);
            Assert.Equal("002", ConfigContext.Instance.gameLevelData.oldPassedID);
        }
    }

    [Fact]
    public void OutOfMovesTheDeclinedOfferGivesTheLoseScreenWhoseRetryReplaysAndWhoseCancelGoesToTheMap()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            LastMove();
            // Out of moves with a FiveMoreSteps owned, the offer is "+5 Moves".
            Assert.Equal("+5 Moves", Open<SureUsePanel>()._useLabel.text);
            Tap("_closeButton");
            Assert.Equal(Hud._scoreLabel.text, Open<LoseTipsPanel>()._scoreLabel.text);
            // Declining keeps the item and neither passes 001 nor opens 002.
            Assert.True(GameManager.Instance().ItemSystem.HasItem(ItemType.FiveMoreSteps));
            Assert.False(Saved("001").passed);
            Assert.True(Saved("002").locked);

            int lives = Lives;
            // Retry costs 5 lives and restarts with the full 20 moves.
            Tap("_sureButton");
            Playable("001");
            Assert.Equal(lives - 5, Lives);
            Assert.Equal("20", Hud._typeCountLabel.text);
            LastMove();
            Open<SureUsePanel>();
            Tap("_closeButton");
            Open<LoseTipsPanel>();
            // Cancel on the lose screen returns to the map, with 002 still locked.
            Tap("_cancelButton");
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "UITest" && !Loader.loading, 10f));
            Assert.True(Saved("002").locked);
        }
    }

    [Fact]
    public void AContinueBoughtWithTooFewCoinsShowsTheTipsAndAddsNoMovesAndWithEnoughCostsItsPrice()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            LastMove();
            Open<SureUsePanel>();
            Tap("_useButton");
            // Using the owned item sets the moves to 5 and spends it.
            Assert.True(Player.RunUntil(() => Hud._typeCountLabel.text == "5", 2f));
            Assert.False(GameManager.Instance().ItemSystem.HasItem(ItemType.FiveMoreSteps));

            Lay("12345", "23451", "34512", "45123", "66161");
            // 4 of the 5 new moves are counted, so this swap is the last one.
            Manager.IncreaseMoveCount(4);
            Swap(2, 4, "right");
            // With nothing left to use, the continue is sold for 119 coins.
            Assert.Equal("119", Open<FailureReasonPanel>()._priceLabel.text);
            Tap("_continueButton");
            Open<TipsforBuyCoinPanel>();
            Player.Run(1f);
            Assert.Equal("0", Hud._typeCountLabel.text);
            // 88 coins are too few: the tips open, the moves stay at 0 and nothing is charged.
            Assert.Equal(88, Coins);

            Tap("_noButton");
            // 88 + 100 = 188 coins, enough for the 119.
            GameManager.Instance().ItemSystem.AddCoin(100);
            int hammers = GameManager.Instance().ItemSystem.GetItemCount(ItemType.Hammer);
            Tap("_continueButton");
            Assert.True(Player.RunUntil(() => GameHost.Panel<FailureReasonPanel>() == null, 2f));
            Assert.Equal("5", Hud._typeCountLabel.text);
            // 188 − 119 = 69 coins; the bought continue adds 5 moves and 3 hammers.
            Assert.Equal(188 - 119, Coins);
            Assert.Equal(hammers + 3, GameManager.Instance().ItemSystem.GetItemCount(ItemType.Hammer));
        }
    }

    /// <summary>Level 001 is given a score goal of 5000 over its first star of 1000; 002 is timed; 003 collects 15
    /// fire and 15 flower tiles; 004 breaks 10 ice; 006 is a battle. Every goal met before the last move wins at
    /// once, and the moves left become bombs.</summary>
    [Theory]
    [InlineData("001", 5000, false, true, nameof(WinTipsPanel))]
    [InlineData("001", 1500, false, true, nameof(SureUsePanel))]
    [InlineData("002", 1500, false, false, nameof(WinTipsPanel))]
    [InlineData("002", 0, false, false, nameof(LoseTipsPanel))]
    [InlineData("003", 1500, true, false, nameof(WinTipsPanel))]
    [InlineData("003", 1500, false, true, nameof(SureUsePanel))]
    [InlineData("004", 1500, true, true, nameof(WinTipsPanel))]
    [InlineData("004", 1500, false, true, nameof(SureUsePanel))]
    [InlineData("006", 1500, true, false, nameof(WinTipsPanel))]
    [InlineData("006", 1500, false, true, nameof(SureUsePanel))]
    public void EachGoalWinsWhenMetAndOffersAContinueOrLosesWhenMissed(string id, int score, bool goals, bool allMoves, string panel)
    {
        using (new GameHost())
        {
            Random.seed = 1;
            // The handler raises 001's Score goal to 5000 each time a level finishes loading, so
            // the rows for 001 are judged against it.
            Loader.OnLevelLoadingCompleteEvent += () => ConfigContext.Instance.GetLevelInfoByID("001").levelTarget[ConditionEnum.Score] = "5000";
            EnterLevel(id);
            // Meets every kind of goal at once (15 fire, 15 flower, 10 ice, no enemy blood left);
            // each level judges only its own.
            if (goals)
            {
                for (int i = 0; i < 15; i++) { Manager.IncreaseItemCount(ItemTypeEnum.TileFire); Manager.IncreaseItemCount(ItemTypeEnum.TileFlower); }
                Manager.IncreaseIceCount(10);
                Manager.enemyBlood = 0;
            }
            // The HUD shows the full count before any move, so left is what remains after the
            // swap. For "20", left is 19, min(19, 25) = 19, and the score must reach score + 1900.
            int left = int.Parse(Hud._typeCountLabel.text) - 1;
            LastMove(score, allMoves);
            // Waits for whichever panel other than the HUD opens, up to 90 because leftover moves
            // play out first.
            Assert.True(Player.RunUntil(() => Object.FindObjectsOfType<GameBasePanel>().Any(p => p.isOpen && p.GetType().Name != "MenuPanel"), 90f));
            // Exactly one such panel may be open.
            Assert.Equal(panel, Object.FindObjectsOfType<GameBasePanel>().Single(p => p.isOpen && p.GetType().Name != "MenuPanel").GetType().Name);
            // Each move left destroys one tile for 100 points, at most one per tile.
            if (goals && !allMoves) Assert.True(int.Parse(GameHost.Panel<WinTipsPanel>()._scoreLabel.text) >= score + 100 * Mathf.Min(left, Size * Size));
        }
    }

    [Fact]
    public void StarsFollowTheThreeThresholdsAndALowerScoreKeepsTheHighScoreAndItsStars()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel();
            var stages = Manager.levelInfoData.starStage;
            // The stages are 1000, 2000 and 3000: 999 gives 0 stars, and each threshold reached
            // adds one.
            Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { 999, 1000, 1999, 2000, 2999, 3000 }.Select(s => Manager.GetStarCount(s, stages)));
            LastMove(2000);
            WinTipsPanel win = Open<WinTipsPanel>();
            Player.Run(1f);
            // 2000 is a new high score, so its marker sprite is on.
            Assert.True(win._newHighScoreGroup.GetComponentInChildren<UISprite>().enabled);
            int high = Saved("001").highScore;

            Tap("_retryButton");
            Playable("001");
            // The replay scores less, so no marker, and the saved high score and its 2 stars stay.
            LastMove(1000);
            win = Open<WinTipsPanel>();
            Player.Run(1f);
            Assert.False(win._newHighScoreGroup.GetComponentInChildren<UISprite>().enabled);
            Assert.True(int.Parse(win._scoreLabel.text) < high);
            Assert.Equal(high, Saved("001").highScore);
            Assert.Equal(2, Saved("001").star);
        }
    }

    [Fact]
    public void ABattleLeftWhileTheHamsterWasDyingStillJudgesTheNextBattle()
    {
        using (new GameHost())
        {
            Random.seed = 1;
            EnterLevel("006");
            // The hamster is left dying when the level is exited.
            Manager.hamsterDying = true;
            Tap("_exitButton");
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "UITest" && !Loader.loading, 10f));
            // Reopens level 006's info directly from the map.
            PanelController.DisplayPanel(UIPanelEnum.LevelInfoPanel, new WindowInfo { id = "006" });
            Open<LevelInfoPanel>();
            Tap("_startButton");
            Playable("006");
            LastMove();
            // The next battle is still judged as a battle: out of moves it offers Revive.
            Assert.Equal("Revive", Open<SureUsePanel>()._useLabel.text);
        }
    }
}
