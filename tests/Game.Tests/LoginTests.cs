/*
 * Drives the guest login end to end through the test player and checks what the game saves under
 * the device's account. Login loads StartGame, waits for LoginPanel, taps the guest button and
 * records each scene change until UITest is loaded and the loader has stopped. Both tests open a
 * second GameHost on the first host's DataDir while the outer host is still alive, so the saved
 * profile carries over into the next session. Saved, LoadString and LoadDic all read under Acc,
 * the device id, so changing that id switches which profile is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>Boots StartGame, taps the guest button once LoginPanel has enabled it, and runs until the loader has
    /// brought up UITest and finished. Returns the scenes loaded on the way.</summary>
    public static List<string> Login(bool load = true)
    {
        if (load) Player.LoadScene("StartGame");
        // Fails the test if LoginPanel has not appeared within 5 s of play.
        Assert.True(Player.RunUntil(() => GameHost.Panel<LoginPanel>() != null, 5f));
        // Gives LoginPanel half a second of play before the guest button is tapped.
        Player.Run(0.5f);
        Assert.True(Device.Tap("_startTouristButton"));
        var scenes = new List<string>();
        Assert.True(Player.RunUntil(() =>
        {
            // Adds a name only when it differs from the last entry, so a scene held for many
            // frames is listed once per visit. For example, ten frames in LoaderScene add one
            // entry.
            if (scenes.Count == 0 || scenes[scenes.Count - 1] != Application.loadedLevelName) scenes.Add(Application.loadedLevelName);
            // Loader.loading must also be false, so the wait ends only once the load into UITest
            // has fully finished.
            return Application.loadedLevelName == "UITest" && !Loader.loading;
        }, 10f), "UITest was not reached");
        return scenes;
    }

    /// <summary>
    /// The device id is the account key for every profile read below. The second test changes it by
    /// writing another id into the host's device_id file before starting a new host.
    /// </summary>
    public static string Acc { get { return SystemInfo.deviceUniqueIdentifier; } }
    public static int Saved(string tag) { return EasySaveManager.LoadInt(Acc, "PlayerInfo", tag); }
    /// <summary>
    /// Current timestamp from DateUtil, cast to int; the LastTime value below is offset from it in
    /// seconds.
    /// </summary>
    public static int Now { get { return (int)DateUtil.GetTimeStamp(); } }

    [Fact]
    public void GuestLoginOfflineCreatesTheProfileThenLoadsTheSavedOneWithLivesCaughtUp()
    {
        using (var host = new GameHost())
        {
            bool completed = false;
            Loader.OnLevelLoadingCompleteEvent += () => completed = true;
            // A fresh profile goes through all four scenes in this order.
            Assert.Equal(new[] { "StartGame", "LoaderScene", "Empty", "UITest" }, Login());
            Assert.True(completed);
            Assert.Null(GameObject.Find("Loader"));
            // The values below are the starting profile that a first guest login writes.
            Assert.Equal(88, Saved("Coin"));
            Assert.Equal(29, Saved("Energy"));
            Assert.Equal("1_1,2_1,3_1,4_1,5_1,6_1,7_1,8_1,9_1,12_1", EasySaveManager.LoadString(Acc, "PlayerInfo", "Item"));
            Assert.Equal("001", EasySaveManager.LoadString(Acc, "PlayerInfo", "CurPlayID"));
            Assert.Equal(1, Saved("AreaOne"));
            Assert.Equal("0", EasySaveManager.LoadDic(Acc, "002", "002")["star"]);
            Assert.Equal(29, GameManager.Instance().EnergySystem.GetCurrentEnergyCount());

            // The player spends coins and lives, then leaves the game for 1000 s.
            GameManager.Instance().ItemSystem.RemoveCoin(8);
            GameManager.Instance().EnergySystem.RemoveEnergy(9);
            // Backdates LastTime by 1000 s so the next session sees the player as away that long.
            EasySaveManager.SaveInt(Now - 1000, Acc, "PlayerInfo", "LastTime");
            int left = Saved("LastTime");

            using (new GameHost(dataDir: host.DataDir))
            {
                Login();
                // 88 − 8 = 80; the time away does not change coins.
                Assert.Equal(80, GameManager.Instance().ItemSystem.GetAllCoin());
                // 29 − 9 = 20 lives, and 1000 s away brings back 3, giving 23. LastTime moves on
                // by 900 s, 300 s per life, so the spare 100 s still count toward the next life.
                Assert.Equal(23, GameManager.Instance().EnergySystem.GetCurrentEnergyCount());
                Assert.Equal(left + 900, Saved("LastTime"));
                Assert.True(GameManager.Instance().EnergySystem.inCountingDownEnergy);
            }
        }
    }

    [Fact]
    public void AChangedDeviceIdRewritesThePasswordAndTheNextLoginResetsThePlayer()
    {
        using (var host = new GameHost())
        {
            Login();
            // Kept so the first account can be switched back to later.
            string first = Acc;
            // The first profile now holds 88 + 100 = 188 coins.
            GameManager.Instance().ItemSystem.AddCoin(100);
            string idFile = Path.Combine(host.DataDir, "device_id");

            File.WriteAllText(idFile, "another-device");
            using (new GameHost(dataDir: host.DataDir))
            {
                Login();
                // A login on the new id leaves NewPassWord at "0", and that account starts from
                // the default 88 coins.
                Assert.Equal("0", EasySaveManager.LoadCommonString("CommonInfo", "NewPassWord"));
                Assert.Equal(88, Saved("Coin"));
            }

            // Back on the first id, whose profile still holds 188 coins: the password changes again.
            File.WriteAllText(idFile, first);
            using (new GameHost(dataDir: host.DataDir))
            {
                // Only the start screen runs here, with no tap, so the checks below see what it
                // wrote before any login.
                Player.LoadScene("StartGame");
                Player.Run(0.5f);
                Assert.Equal("1", EasySaveManager.LoadCommonString("CommonInfo", "NewPassWord"));
                Assert.Equal(188, Saved("Coin"));
                // StartGame is already loaded, so Login is told not to load it again.
                Login(false);
                Assert.Equal("0", EasySaveManager.LoadCommonString("CommonInfo", "NewPassWord"));
                // After this login the player is back to the starting 88 coins and the 10-entry
                // level list.
                Assert.Equal(88, GameManager.Instance().ItemSystem.GetAllCoin());
                Assert.Equal(10, ConfigContext.Instance.gameLevelData.levelInfoDataList.Count);
            }
        }
    }
}
