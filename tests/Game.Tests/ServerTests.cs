/*
 * Runs the game against GameServer hosted in this test process. Each test builds a Server, which
 * picks a free loopback port, resets the server's static Answered counts and Version, starts
 * serving on a background thread and puts Player on the wall clock. The test then boots one or
 * more GameHost instances pointed at its Url. A second GameHost given the first one's DataDir
 * plays the next launch on the same device, so tests edit the server's UserRecord or the local
 * EasySave data between boots and check how the login merges them. Dispose stops the server,
 * restores Player's time and deletes the player file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The game online against the server stand-in (stubs/GameServer), run in this process on a free local port.</summary>
public class ServerTests
{
    /// <summary>The server stand-in on a free port, its player table kept in a file so that a restart keeps it; the
    /// player keeps pace with the wall clock while it runs, since the replies take real time.</summary>
    internal sealed class Server : IDisposable
    {
        /// <summary>
        /// A fresh name per Server keeps each Server's player table apart from any other's, and
        /// Start is handed this same path every time, so a restart reloads the table the earlier
        /// run kept.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N") + ".json");
        /// <summary>
        /// Chosen once in the constructor and reused by every Start, so a restarted server listens
        /// where GameHost's Url already points.
        /// </summary>
        readonly int port;
        public string Url { get { return "http://127.0.0.1:" + port; } }

        public Server()
        {
            // Binding port 0 lets the OS pick an unused port; the listener is stopped at once so
            // GameServer can bind that port itself.
            var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // Answered and Version are static on GameServer, so they are reset here to make counts
            // such as Answered["login"] == 2 belong to this test alone and to undo a Version set
            // by an earlier test.
            GameServer.Answered.Clear();
            GameServer.Version = "1.0";
            Start();
            // Set only after the server is serving; while true, RunUntil's second-based limits
            // measure real time, which covers real network delays.
            Player.RealTime = true;
        }

        public void Start()
        {
            GameServer.Start(port, file);
            // Serve runs on its own thread so it answers requests while the test thread steps the
            // game; IsBackground keeps a thread still looping from holding the process open.
            new Thread(GameServer.Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Stop is also called directly by a test to take the server down mid-test, after which
            // Start brings it back on the same port and file.
            GameServer.Stop();
            Player.RealTime = false;
            File.Delete(file);
        }
    }

    /// <summary>
    /// The table lives on the static GameServer, so the UserRecord a test fetches is the one the
    /// server reads and writes while it serves.
    /// </summary>
    static UserStore Users { get { return GameServer.Users; } }

    /// <summary>Taps the start button of the booted game, waits for the map and the requests it made; gives the device id.</summary>
    static string LogIn()
    {
        // The start button takes taps once the silent login has answered; a tap during a request is dropped.
        Assert.True(Player.RunUntil(() => !ConnectionManager.Instance.isConnecting && Device.Tap("_startTouristButton"), 10), "the start button took no tap");
        // A request answers or times out within the game's connect and request timeouts (10 + 3 s): wait past them.
        Assert.True(Player.RunUntil(() => Application.loadedLevelName == "UITest" && !Loader.loading, 30), "the map did not open");
        // A further second lets requests sent once the map opens get their answers before the
        // caller asserts.
        Player.Run(1);
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// Coin and HighScore read the local save, keyed by the device id that LogIn returns; HighScore
    /// throws if the level has no parsable highScore entry.
    /// </summary>
    static int Coin(string uuid) { return EasySaveManager.LoadInt(uuid, "PlayerInfo", "Coin"); }

    static int HighScore(string uuid, string level) { return int.Parse(EasySaveManager.LoadDic(uuid, level, level)["highScore"]); }

    [Fact]
    public void FreshDeviceDeletesTheOldServerRecordThenLogsInAsANewUser()
    {
        using (var server = new Server())
        using (var host = new GameHost(serverUrl: server.Url))
        {
            string uuid = SystemInfo.deviceUniqueIdentifier;
            // The record is made before boot so that the first-install delete has something to
            // remove; money 5 tells it apart from a new user's.
            Users.Create(uuid, "1").money = 5;
            host.Boot();
            Assert.True(Player.RunUntil(() => Users.Get(uuid) == null, 10), "the first install did not delete the server record");
            Assert.True(Player.RunUntil(() => GameServer.Answered.ContainsKey("config"), 10), "the game config was not asked of the server");
            Assert.True(ConnectionCenter.GetInstance().isOnline);
            Assert.True(Player.RunUntil(() => EasySaveManager.IsCommonInfoExist("CommonInfo", "Version"), 10));
            Assert.Equal("1.0", EasySaveManager.LoadCommonString("CommonInfo", "Version"));

            // The record the login creates afterwards is the new user: 88 coins on both sides, not
            // the 5 deleted ones.
            LogIn();
            Assert.True(ConnectionManager.Instance.connectServerSuc);
            Assert.Equal(88, Users.Get(uuid).money);
            Assert.Equal(88, Coin(uuid));
            // The gift list comes from the server config: day 1 of 7, whose first gift counts 50.
            Assert.Equal(1, ConnectionManager.Instance.Today_n);
            Assert.Equal(7, ConnectionManager.Instance.GiftInfoList.Count);
            Assert.Equal(50, ConnectionManager.Instance.GiftInfoList.Find(g => g.day == 1).giftData[0].giftCount);
        }
    }

    [Fact]
    public void LoginAtTheNextStartTakesTheServersChangesAndUploadsLocalOnlyLevels()
    {
        using (var server = new Server())
        using (var first = new GameHost(serverUrl: server.Url))
        {
            first.Boot();
            string uuid = LogIn();
            // Raised after login and saved only locally, so level 003 scores 2000 on the device
            // and nothing on the server.
            PlayerLevelData offline = ConfigContext.Instance.GetPlayerInfoByID("003");
            offline.highScore = 2000;
            ConfigContext.Instance.SavePlayerInfo(offline);
            UserRecord record = Users.Get(uuid);
            // Edited straight in the server's table: fewer coins, area 2 open and a 5000 score on
            // level 1, all of which the next login must bring down.
            record.money = 50;
            record.area_lock = "1_1,2_1,3_0,4_0,5_0";
            record.SetLevel(1, 5000, 3);
            GameServer.Version = "2.0";

            // The same DataDir makes this boot the next launch on the same device.
            using (var again = new GameHost(dataDir: first.DataDir, serverUrl: server.Url))
            {
                again.Boot();
                Assert.True(Player.RunUntil(() => ConnectionManager.Instance.connectServerSuc, 10), "no silent login");
                // Two logins answered: the silent login of each boot.
                Assert.Equal(2, GameServer.Answered["login"]);
                LogIn();
                Assert.Equal(50, Coin(uuid));
                Assert.Equal(5000, HighScore(uuid, "001"));
                // AreaTwo = 1 follows from the "2_1" entry of the server's area_lock.
                Assert.Equal(1, EasySaveManager.LoadInt(uuid, "PlayerInfo", "AreaTwo"));
                Assert.True(Player.RunUntil(() => record.levels.Exists(l => l.level == 3 && l.score == 2000), 10), "the local-only level was not uploaded");
                // The version the server now reports is taken for the session, while the version
                // stored on the first boot is left as it was.
                Assert.Equal("2.0", ConnectionManager.Instance.currentVersion);
                Assert.Equal("1.0", EasySaveManager.LoadCommonString("CommonInfo", "Version"));
            }
        }
    }

    [Fact]
    public void AfterALoginThatBringsTheWinsBeforeAClosedAreaItsCloudOpensByStarsAndUnlocksItsFirstLevel()
    {
        using (var server = new Server())
        using (var first = new GameHost(serverUrl: server.Url))
        {
            first.Boot();
            // The first install's delete is answered before the login makes the record.
            Assert.True(Player.RunUntil(() => GameServer.Answered.ContainsKey("deleteuser"), 10), "no first-install delete");
            UserRecord record = Users.Get(LogIn());
            record.SetLevel(1, 1500, 1);
            record.SetLevel(2, 4600, 3);

            using (var again = new GameHost(dataDir: first.DataDir, serverUrl: server.Url))
            {
                again.Boot();
                LogIn();
                Assert.True(Player.RunUntil(() => GameHost.Panel<DailyLandingPanel>() != null, 5), "the daily reward did not open");
                // The daily reward panel is closed first, so the next tap reaches the area's
                // cloud.
                Assert.True(Device.Tap("_closeButton"));
                Assert.True(Device.Tap("CloudLock"));
                Assert.True(Player.RunUntil(() => !ConfigContext.Instance.GetPlayerInfoByID("003").locked, 5), "the area's first level stayed locked");
                // The tap is retried until the level panel shows, since the level button may not
                // take taps at once after the unlock.
                Assert.True(Player.RunUntil(() => Device.Tap("TkChooseLevel-2") && GameHost.Panel<LevelInfoPanel>() != null, 5));
                Assert.Equal("Level 3", GameHost.Panel<LevelInfoPanel>()._levelLabel.text);
            }
        }
    }

    [Fact]
    public void LoginKeepsLocalCoinsBelowTheServersAndUploadsWhatTheServerLacks()
    {
        using (var server = new Server())
        using (var first = new GameHost(serverUrl: server.Url))
        {
            first.Boot();
            string uuid = LogIn();
            // Local coins are set to 50, below the server's 500, to check that the lower local
            // figure is kept.
            EasySaveManager.SaveInt(50, uuid, "PlayerInfo", "Coin");
            PlayerLevelData played = ConfigContext.Instance.GetPlayerInfoByID("001");
            played.highScore = 5000;
            ConfigContext.Instance.SavePlayerInfo(played);
            // Area 2 is opened and level 001 scored 5000 only locally; the server holds 100 for
            // level 1, so both must be uploaded.
            ConfigContext.Instance.OpenAreaByArea("02");
            UserRecord record = Users.Get(uuid);
            record.money = 500;
            record.levels.Add(new LevelRecord { level = 1, score = 100 });

            using (var again = new GameHost(dataDir: first.DataDir, serverUrl: server.Url))
            {
                again.Boot();
                LogIn();
                Assert.Equal(50, Coin(uuid));
                Assert.Equal(5000, HighScore(uuid, "001"));
                Assert.True(Player.RunUntil(() => record.levels[0].score == 5000 && record.area_lock == "1_1,2_1,3_0,4_0,5_0", 10),
                    "the higher local score or the opened area was not uploaded: " + record.levels[0].score + " " + record.area_lock);
            }
        }
    }

    [Fact]
    public void RequestsMadeWhileTheServerIsDownAreReplayedOnceWhenItIsBack()
    {
        using (var server = new Server())
        using (var first = new GameHost(serverUrl: server.Url))
        {
            first.Boot();
            string uuid = LogIn();
            // The server is taken down, so the purchase and area requests that follow fail and are
            // queued in the common save.
            GameServer.Stop();
            ConnectionManager.Instance.SentRechargeRequest(new Dictionary<string, string> { { "shop_id", "1" } });
            ConnectionManager.Instance.SentAreaLockRequest(new Dictionary<string, string> { { "area_lock", "1_1,2_1,3_0,4_0,5_0" } });
            Assert.True(Player.RunUntil(() => !ConnectionManager.Instance.connectServerSuc, 10));
            Player.Run(1);
            // Exactly one queued purchase, checked before the restart so a replay cannot have
            // emptied the queue yet.
            Assert.Single(EasySaveManager.LoadCommonStringList("ReChargeRequest", "ReChargeRequest"));
            server.Start();

            using (var again = new GameHost(dataDir: first.DataDir, serverUrl: server.Url))
            {
                again.Boot();
                // The silent login, then the replays: each answers or times out within 10 + 3 s.
                Assert.True(Player.RunUntil(() => Users.Get(uuid).money > 88, 30), "the queued purchase was not replayed");
                Assert.True(Player.RunUntil(() => EasySaveManager.LoadCommonStringList("ReChargeRequest", "ReChargeRequest").Count == 0
                    && EasySaveManager.LoadCommonStringList("AreaLockRequest", "AreaLockRequest").Count == 0, 30), "the queues were not emptied");
                // Two more seconds give a second replay time to arrive, so the single "pay" answer
                // and 88 + 66 prove each queued request was sent once.
                Player.Run(2);
                Assert.Equal(88 + 66, Users.Get(uuid).money);
                Assert.Equal(1, GameServer.Answered["pay"]);
                Assert.Equal("1_1,2_1,3_0,4_0,5_0", Users.Get(uuid).area_lock);
                Assert.Empty(EasySaveManager.LoadCommonStringList("ReChargeRequest", "ReChargeRequest"));
                Assert.Empty(EasySaveManager.LoadCommonStringList("AreaLockRequest", "AreaLockRequest"));
            }
        }
    }

    [Fact]
    public void ALoginWhoseSignatureTheServerRefusesFallsBackToTheLocalProfile()
    {
        using (var server = new Server())
        using (var host = new GameHost(serverUrl: server.Url))
        {
            host.Boot();
            // The private md5_key is replaced through reflection, so requests are signed with a
            // key the server does not share and it refuses them: no login is answered, no gift
            // config arrives, no record is made and the local profile starts at level 001.
            typeof(ConnectionManager).GetField("md5_key", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ConnectionManager.Instance, "not the key");
            string uuid = LogIn();
            Assert.False(GameServer.Answered.ContainsKey("login"));
            Assert.False(ConnectionManager.Instance.gettedGiftConfig);
            Assert.Null(Users.Get(uuid));
            Assert.Equal("001", EasySaveManager.LoadString(uuid, "PlayerInfo", "CurPlayID"));
        }
    }
}
