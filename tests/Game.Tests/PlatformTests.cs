/*
 * Tests platform-facing features, such as ads, the rate dialog, notifications, Facebook, Flurry
 * and QQ share, against a GameHost. Online tests run a local ServerTests.Server and go BootOnline,
 * then LoginToMap, then BackToMap. Reloading UITest through BackToMap is when the map decides
 * whether to request an interstitial or show the rate popup. LogWatch collects Debug output so the
 * tests can check log lines. SDK classes record their calls in fields such as asked, Calls and
 * loggedEvents. Shared SDK state a test changes, such as ChartboostAd.adAvailable and the
 * FacebookSNS user and friends, is reset in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Ads, the rate popup, notifications, Facebook, Flurry, QQ share and the hidden ad test scene.</summary>
public class PlatformTests
{
    /// <summary>
    /// The exact log line written when the map asks Chartboost to show an interstitial. Tests check
    /// whether this line appears.
    /// </summary>
    const string ShowAsked = "ChartboostAd.ShowInterstitialAd";

    /// <summary>Every line logged while it lives.</summary>
    sealed class LogWatch : IDisposable
    {
        /// <summary>
        /// Holds the lines in the order they were logged.
        /// </summary>
        public readonly List<string> Lines = new List<string>();
        /// <summary>
        /// Adds the list's Add method as the handler. Dispose removes that same delegate, so
        /// capture stops when the using block ends.
        /// </summary>
        public LogWatch() { Debug.Logged += Lines.Add; }
        public void Dispose() { Debug.Logged -= Lines.Add; }
    }

    /// <summary>Boots against the server stand-in, whose config answer is the one the game ships for its platform
    /// (AndroidGooglePlay1: the Chartboost interstitial, the Tap for Tap offer wall and the rate dialog, all on).</summary>
    static void BootOnline(GameHost host)
    {
        host.Boot();
        // Waits up to 10 s until the server has answered the config request and that answer has
        // switched the interstitial toggle on.
        Assert.True(Player.RunUntil(() => GameServer.Answered.ContainsKey("config") && GameConfigManager.Instance.toggleInterstitial, 10));
        Assert.True(ConnectionCenter.GetInstance().isOnline);
    }

    static void LoginToMap()
    {
        // Retries every frame until the connection attempt is over and the tap on the guest button
        // succeeds.
        Assert.True(Player.RunUntil(() => !ConnectionManager.Instance.isConnecting && Device.Tap("_startTouristButton"), 10));
        // The map panel must exist as well as the scene, since the ad and rate checks run from the
        // map.
        Assert.True(Player.RunUntil(() => Application.loadedLevelName == "UITest" && !Loader.loading && GameHost.Panel<MapPanel>() != null, 20));
        Player.RealTime = false; // nothing after the login waits on a reply
    }

    /// <summary>Comes back to the map (as the level's end screens do) and stays there 4 s.</summary>
    static void BackToMap()
    {
        // Goes through the Loader rather than a direct scene load, the same path a level's end
        // screens take.
        Loader.LoadScene("UITest");
        Assert.True(Player.RunUntil(() => Application.loadedLevelName == "UITest" && !Loader.loading && GameHost.Panel<MapPanel>() != null, 20));
        // The 4 s on the map gives delayed popups and ad requests time to run. Tests that expect
        // nothing to happen rely on this wait.
        Player.Run(4f);
    }

    [Fact]
    public void InterstitialIsLoadedFromLevelInfoAndShownOnTheNextMapWithNoneLoadedTheGameGoesOn()
    {
        using (var server = new ServerTests.Server())
        using (var host = new GameHost(serverUrl: server.Url))
        using (var log = new LogWatch())
        {
            BootOnline(host);
            LoginToMap();
            // Retried for up to 5 s because the first level marker may not be tappable at once.
            Assert.True(Player.RunUntil(() => Device.Tap("TkChooseLevel-0"), 5));
            Assert.True(Player.RunUntil(() => GameHost.Panel<LevelInfoPanel>() != null, 5));
            Device.Tap("_startButton");
            // Pressing start on LevelInfo counts one trip to the map. The map uses this count
            // later when it decides whether to show an interstitial.
            Assert.Equal(1, TileGameManager.Instance.goToMapTimes);
            // The interstitial is requested in cache-only mode at this point.
            Assert.Contains("ChartboostAd.LoadInterstitialAd cacheOnly=True", log.Lines);
            Player.Run(0.5f);
            Assert.False(AdvertisementManager.GetInstance().adLoadingSuccessfully);

            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Lv_001" && !Loader.loading, 20));
            BackToMap();
            // The show is still requested on the next map, and with nothing loaded the map stays
            // open.
            Assert.Contains(ShowAsked, log.Lines);
            Assert.NotNull(GameHost.Panel<MapPanel>());
        }
    }

    [Fact]
    public void MapShowsTheInterstitialOnlyWithTheToggleOnlineAndAfterAVisitToLevelInfo()
    {
        using (var server = new ServerTests.Server())
        using (var host = new GameHost(serverUrl: server.Url))
        using (var log = new LogWatch())
        {
            BootOnline(host);
            LoginToMap();
            // goToMapTimes is still 0 on the first map after login, so no show is requested.
            Player.Run(4f);
            Assert.DoesNotContain(ShowAsked, log.Lines);

            // Acts as if the player had just come from LevelInfo.
            TileGameManager.Instance.goToMapTimes = 1;
            // Each pair is {toggleInterstitial, isOnline}. Only {true, true} should bring the show
            // request.
            foreach (bool[] toggleOnline in new[] { new[] { false, true }, new[] { true, false }, new[] { true, true } })
            {
                GameConfigManager.Instance.toggleInterstitial = toggleOnline[0];
                ConnectionCenter.GetInstance().isOnline = toggleOnline[1];
                // Clearing the log lets each case be judged only by what its own visit logged.
                log.Lines.Clear();
                BackToMap();
                Assert.Equal(toggleOnline[0] && toggleOnline[1], log.Lines.Contains(ShowAsked));
            }
        }
    }

    /// <summary>The shipped offer wall is Tap for Tap's, whose load and show do nothing (AdvTap4Tap); the shop still
    /// opens with it loaded and lists its entry, whose tap is no coin pack.</summary>
    [Fact]
    public void OfferWallEntryIsListedInTheShopAndItsTapLeavesTheShopOpen()
    {
        using (var server = new ServerTests.Server())
        using (var host = new GameHost(serverUrl: server.Url))
        {
            BootOnline(host);
            LoginToMap();
            Device.Tap("_shopButton");
            Assert.True(Player.RunUntil(() => GameHost.Panel<ShopPanel>() != null, 5));
            // Opens the coin tab. Its first entry, CoinComponent0, is the offer wall.
            Device.Tap("_coinButton");
            Assert.True(Player.RunUntil(() => Device.Tap("CoinComponent0"), 5));
            Player.Run(0.5f);
            Assert.NotNull(GameHost.Panel<ShopPanel>());
            // No SureBuyPanel opened, so the tap was not handled as a coin pack purchase.
            Assert.Null(GameHost.Panel<SureBuyPanel>());
        }
    }

    [Fact]
    public void RatePopupAfterEnoughPlaysIsDeclinedAndNotShownAgain()
    {
        using (var server = new ServerTests.Server())
        using (var host = new GameHost(serverUrl: server.Url))
        {
            BootOnline(host);
            LoginToMap();
            LevelData data = ConfigContext.Instance.gameLevelData;
            // Five plays trigger the popup on the next map. The popup closes as a decline, which
            // sets ratePopUpUsed to 1 and resets the count to 0.
            data.gamePlayTimes = 5;
            BackToMap();
            Assert.Equal(1, data.ratePopUpUsed);
            Assert.Equal(0, data.gamePlayTimes);
        }
    }

    [Fact]
    public void RatePopupComesAtEachMultipleOfThePlayCountUntilRated()
    {
        using (var server = new ServerTests.Server())
        using (var host = new GameHost(serverUrl: server.Url))
        using (var log = new LogWatch())
        {
            BootOnline(host);
            LoginToMap();
            LevelData data = ConfigContext.Instance.gameLevelData;
            // With 4 plays no popup comes and the count is kept as it is.
            data.gamePlayTimes = 4;
            BackToMap();
            Assert.Equal(4, data.gamePlayTimes);

            // REMIND resets the count but leaves ratePopUpUsed at 0, so the popup can come again
            // after five more plays.
            IOSRateUsPopUp.nextResult = IOSDialogResult.REMIND;
            data.gamePlayTimes = 5;
            BackToMap();
            Assert.Equal(0, data.ratePopUpUsed);
            Assert.Equal(0, data.gamePlayTimes);

            // RATED marks the popup as used.
            IOSRateUsPopUp.nextResult = IOSDialogResult.RATED;
            data.gamePlayTimes = 5;
            BackToMap();
            Assert.Equal(1, data.ratePopUpUsed);

            log.Lines.Clear();
            data.gamePlayTimes = 5;
            BackToMap();
            // Once the game is rated, reaching 5 plays creates no popup and the count stays at 5.
            Assert.DoesNotContain(log.Lines, l => l.StartsWith("IOSRateUsPopUp.Create"));
            Assert.Equal(5, data.gamePlayTimes);
        }
    }

    [Fact]
    public void KeySequenceOpensTheAdTestSceneWhoseButtonShowsAReadyAd()
    {
        using (var host = new GameHost())
        using (var log = new LogWatch())
        {
            host.Boot();
            // AdvTester is added by hand. It watches for the key sequence that opens the AdvTest
            // scene.
            new GameObject("AdvTester").AddComponent<AdvTester>();
            string[] keys = { "UpArrow", "Alpha5", "Alpha6", "UpArrow", "DownArrow", "LeftArrow", "RightArrow", "B", "A", "A", "B", "Alpha5" };
            string script = Path.Combine(host.DataDir, "keys.txt");
            // Writes one "at <time> key <name>" line per key, 0.2 s apart. For example, i = 0 is
            // at Time.time + 0.2 and i = 11 at Time.time + 2.4. The invariant culture keeps '.' as
            // the decimal mark.
            File.WriteAllLines(script, keys.Select((k, i) => "at " + (Time.time + 0.2f * (i + 1)).ToString(CultureInfo.InvariantCulture) + " key " + k));
            Device.Load(script);
            Player.Run(0.5f);
            // After 0.5 s only the first two keys have been played, so the game is still on
            // StartGame.
            Assert.True(Loader.loading == false && Application.loadedLevelName == "StartGame");
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "AdvTest" && !Loader.loading, 20));

            // Makes an ad ready so the button can show it. The finally block resets it because the
            // flag is shared with other tests.
            ChartboostAd.Instance().adAvailable = true;
            try
            {
                Assert.True(Player.RunUntil(() => Device.Tap("Chartboost_Button"), 5));
                Assert.Contains("ChartboostAd: interstitial shown", log.Lines);
            }
            finally { ChartboostAd.Instance().adAvailable = false; }
        }
    }

    [Fact]
    public void NotificationIsScheduledAndCancelledThroughThePlatform()
    {
        using (var host = new GameHost())
        {
            host.Boot();
            PlatformInterface platform = ConnectionManager.Instance.currentPlatform;
            // A 600 s notification. The iOS controller should then hold exactly one entry with
            // this message.
            platform.ScheduledNotification(600, "Your lives are full");
            Assert.Equal("Your lives are full", IOSNotificationController.instance.scheduled.Single().message);
            platform.CancelAllNotifications();
            Assert.Empty(IOSNotificationController.instance.scheduled);
        }
    }

    [Fact]
    public void SavedFacebookPlatformLogsInAtTheNextStartAndFacebookCallsGoThroughPluginsManager()
    {
        using (var host = new GameHost())
        {
            // Saves Facebook as the social platform before boot, so the start screen logs in
            // through it.
            SaveLoadManager.SaveString("Facebook", Path.Combine(host.DataDir, "PlayerInfos/SocialPlatform.txt"), true);
            host.Boot();
            FacebookSNS fb = FacebookSNS.Instance();
            fb.user = new FacebookUserInfo { id = "me", name = "Me" };
            // Only friends marked installed are returned, which is why just f1 is expected.
            fb.friends.Add(new FacebookUserInfo { id = "f1", name = "Playing friend", installed = true });
            fb.friends.Add(new FacebookUserInfo { id = "f2", name = "Other friend" });
            try
            {
                SocialPlayerInfo me = null;
                List<SocialPlayerInfo> friends = null;
                SocialPlatformManager.GetInstance().Login(info => me = info);
                Assert.True(Player.RunUntil(() => me != null, 2));
                Assert.Equal("Me", me.nickName);
                SocialPlatformManager.GetInstance().currentPlatform.GetFriendsInfo(list => friends = list);
                Assert.True(Player.RunUntil(() => friends != null, 2));
                Assert.Equal("f1", friends.Single().id);

                PluginsManager plugins = PluginsManager.Instance;
                // Facebook is switched on in PluginsManager before the score post and invite,
                // whose effects are then read back from FacebookSNS.
                plugins.useFacebook = true;
                plugins.PostScoreFB(1200);
                plugins.InviteFriendsFB(new List<string> { "f2" }, "Come", "Play with me", false);
                Assert.Equal(1200, fb.user.score);
                Assert.Equal("InviteFriends f2 Come: Play with me", fb.asked.Last());
            }
            finally { fb.user = null; fb.friends.Clear(); fb.Logout(); }
        }
    }

    [Fact]
    public void FlurryLogsTheLoginEventWhenTheLoginScreenStarts()
    {
        using (var host = new GameHost())
        {
            Player.LoadScene("StartGame");
            // The logged event names the login and carries the device Uuid.
            Assert.True(Player.RunUntil(() => FlurryAnalytics.Instance().loggedEvents.Contains("event Login : " + ConnectionManager.Instance.Uuid), 10));
        }
    }

    [Fact]
    public void QQShareCallsTheAndroidActivity()
    {
        // Needs no GameHost. The Android call is recorded in AndroidJavaObject.Calls as the Java
        // method path followed by its arguments.
        new TencentPlatform().ShareToQQ("Hamsters", "I cleared level 3", "http://example.org", "icon.png", "Game");
        Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity.ShareToQQ(com.unity3d.player.UnityPlayer.currentActivity, Hamsters, I cleared level 3, http://example.org, icon.png, Game)",
            AndroidJavaObject.Calls.Last());
    }
}
