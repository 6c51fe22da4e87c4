/*
 * Checks the map screen, its level markers and clouds, the settings toggles, the version prompt,
 * the panel stack and UI notifications. It reads widget fields and taps objects by name. Login
 * boots, taps the guest button, waits for MapPanel and returns it. Tests that need saved changes
 * start a second GameHost on the same DataDir and log in again. Marker and Stars look up level
 * markers by their TkChooseLevel-i object names.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    /// <summary>Boots, taps the guest login and runs until the map is open and started.</summary>
    static MapPanel Login(GameHost host)
    {
        host.Boot();
        // Lets the start screen run half a second so the guest button is ready to tap.
        Player.Run(0.5f);
        Assert.True(Device.Tap("_startTouristButton"));
        Assert.True(Player.RunUntil(() => GameHost.Panel<MapPanel>() != null, 10f), "the map did not open");
        // A further half second lets the map fill in its labels before they are read.
        Player.Run(0.5f);
        return GameHost.Panel<MapPanel>();
    }

    /// <summary>
    /// The index is zero-based: marker 0 is level 001 and marker 1 is level 002.
    /// </summary>
    static LevelChoose Marker(int i) { return GameObject.Find("TkChooseLevel-" + i).GetComponent<LevelChoose>(); }

    /// <summary>
    /// Counts the star sprites whose renderer is enabled. A level passed with 3 stars gives 3.
    /// </summary>
    static int Stars(LevelChoose marker) { return marker.starShow.GetComponentsInChildren<tk2dSprite>().Count(s => s.renderer.enabled); }

    [Fact]
    public void MapOpensAfterLoginWithCoinsLivesStarsAndTheCountdownAfterALevelIsStarted()
    {
        using (var host = new GameHost())
        {
            MapPanel map = Login(host);
            Assert.Equal("UITest", Application.loadedLevelName);
            Assert.Equal("88", map._coinLabel.text);
            Assert.Equal("29", map._livesLabel.text);
            Assert.Equal("Full", map._timeToResumeLabel.text);
            // Stars earned over stars available, from a fresh profile.
            Assert.Equal("0/6", map._starLabel.text);

            Assert.True(Device.Tap("TkChooseLevel-0"));
            Assert.NotNull(GameHost.Panel<LevelInfoPanel>());
            // Starting the level spends lives, which the next login reflects.
            Assert.True(Device.Tap("_startButton"));

            using (var again = new GameHost(dataDir: host.DataDir))
            {
                map = Login(again);
                // After one level start the next session shows 24 lives and a running countdown.
                Assert.Equal("24", map._livesLabel.text);
                Assert.True(Player.RunUntil(() => map._timeToResumeLabel.text != "", 2f));
                // Accepts minutes 04 or 05 and seconds 00 to 59 for the time to the next life.
                Assert.Matches(new Regex("^0[45]:[0-5][0-9]$"), map._timeToResumeLabel.text);
            }
        }
    }

    [Fact]
    public void MarkersShowLockedOpenAndPassedLevelsWithTheirStarsAndCloudsCoverTheLockedAreas()
    {
        using (var host = new GameHost())
        {
            Login(host);
            Assert.True(Marker(0)._levelLabel.gameObject.activeSelf);
            Assert.False(Marker(1)._levelLabel.gameObject.activeSelf);
            PlayerLevelData first = ConfigContext.Instance.GetPlayerInfoByID("001"), second = ConfigContext.Instance.GetPlayerInfoByID("002");
            // Level 001 passed with 3 stars, and level 002 unlocked and passed with 1.
            first.passed = true; first.star = 3;
            second.locked = false; second.passed = true; second.star = 1;
            ConfigContext.Instance.SavePlayerInfo(first);
            ConfigContext.Instance.SavePlayerInfo(second);

            using (var again = new GameHost(dataDir: host.DataDir))
            {
                // 3 + 1 = 4 of 6 stars.
                Assert.Equal("4/6", Login(again)._starLabel.text);
                Assert.Equal("002", Marker(1)._levelLabel.text);
                Assert.True(Marker(1)._levelLabel.gameObject.activeSelf);
                // Level 003 is not yet open, so its label stays hidden.
                Assert.False(Marker(2)._levelLabel.gameObject.activeSelf);
                Assert.Equal(new[] { 3, 1, 0 }, new[] { Stars(Marker(0)), Stars(Marker(1)), Stars(Marker(2)) });

                CloudLock[] clouds = GameObject.Find("BackGround/CloudsParent").GetComponentsInChildren<CloudLock>();
                // One cloud for each of areas 02 to 05, each still covering its area.
                Assert.Equal(new[] { "02", "03", "04", "05" }, clouds.Select(c => c.area).ToArray());
                Assert.All(clouds, c => Assert.True(c._cloudTran.gameObject.activeSelf));
                // Only the cloud whose area follows a passed level takes taps.
                Assert.Equal(new[] { true, false, false, false }, clouds.Select(c => c.showLock).ToArray());
            }
        }
    }

    [Fact]
    public void SettingsToggleMusicAndSoundAndTheStateIsKeptForSettingComponent()
    {
        using (var host = new GameHost())
        {
            MapPanel map = Login(host);
            // Starting mute states. Each tap below should flip them.
            bool music = SoundManager.IsMusicMuted(), sound = SoundManager.IsSFXMuted();
            Assert.True(Device.Tap("_settingButton"));
            Player.Run(1f);
            Assert.True(Device.Tap("_musicButton"));
            Assert.True(Device.Tap("_soundButton"));
            Assert.Equal(!music, SoundManager.IsMusicMuted());
            Assert.Equal(!sound, SoundManager.IsSFXMuted());
            Assert.Equal(!music, map._musicMute.enabled);
            Assert.Equal(!sound, map._soundMute.enabled);

            // The scene-only settings component starts from the kept state and toggles it.
            GameObject template = Scenes.ButtonColliders(Player.Prefab(() => { var go = new GameObject("Settings"); go.AddComponent<SettingComponent>(); return go; }));
            SettingComponent settings = ((GameObject)Object.Instantiate(template)).GetComponent<SettingComponent>();
            Player.Run(0.1f);
            // The new component starts from the state set through the map.
            Assert.Equal(!music, settings._musicMute.enabled);
            Assert.Equal(!sound, settings._soundMute.enabled);
            Assert.True(Device.Tap("_musicButton"));
            // Tapping again restores the original music state.
            Assert.Equal(music, SoundManager.IsMusicMuted());
            Assert.Equal(music, settings._musicMute.enabled);
            Assert.True(Device.Tap("_soundButton"));
            Assert.Equal(sound, SoundManager.IsSFXMuted());
            Assert.Equal(sound, settings._soundMute.enabled);
        }
    }

    [Fact]
    public void VersionPromptOpensWhenTheSavedVersionDiffersAndClosingItKeepsTheDailyRewardPopup()
    {
        using (var host = new GameHost())
        {
            host.Boot();
            ConnectionManager server = Object.FindObjectOfType<ConnectionManager>();
            // A saved version of 1.0 differs from the 2.0 set below, which brings up the prompt.
            EasySaveManager.SaveCommonString("1.0", FileEnum.CommonInfo.ToString(), "Version");
            Player.Run(0.5f);
            Device.Tap("_startTouristButton");
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "UITest", 10f));
            // What the server's answers would have set: a newer version and today's gift not yet taken.
            server.currentVersion = "2.0";
            server.connectServerSuc = server.gettedGiftConfig = true;
            // Day 1 with a gift entry whose login is 0, meaning today's reward is still open.
            server.Today_n = 1;
            server.GiftInfoList.Add(new GiftInfoData { day = 1, login = 0 });

            Assert.True(Player.RunUntil(() => GameHost.Panel<UpdateVersionPanel>() != null, 2f));
            Assert.Equal("Version 2.0 is out. Please update to keep playing.", GameHost.Panel<UpdateVersionPanel>()._descriptionLabel.text);
            Assert.True(Device.Tap("_closeButton"));
            Assert.Null(GameHost.Panel<UpdateVersionPanel>());
            // Closing the prompt leaves MapPanel on top.
            Assert.Equal(UIPanelEnum.MapPanel, PanelController.GetTopPanel());
            // The daily reward still appears after the prompt is closed.
            Assert.True(Player.RunUntil(() => GameHost.Panel<DailyLandingPanel>() != null, 3f), "the daily reward popup was lost");
        }
    }

    [Fact]
    public void PanelStackAndDepthsFollowOpenReopenHideTopAndHideAll()
    {
        using (var host = new GameHost())
        {
            host.Boot();
            // At boot the login panel is the current panel.
            GameBasePanel login = PanelController.GetCurrentPanel();
            PanelController.DisplayPanel(UIPanelEnum.ClearancePanel);
            PanelController.DisplayPanel(UIPanelEnum.TipsforBuyCoinPanel);
            GameBasePanel clearance = PanelController.GetOpenedPanelByType(UIPanelEnum.ClearancePanel);
            GameBasePanel tips = PanelController.GetCurrentPanel();
            System.Func<GameBasePanel, int> depth = p => p.GetComponent<UIPanel>().depth;
            Assert.Equal(UIPanelEnum.TipsforBuyCoinPanel, PanelController.GetTopPanel());
            // Depths in opening order are login 0, clearance 4 and tips 12.
            Assert.Equal(new[] { 0, 4, 12 }, new[] { depth(login), depth(clearance), depth(tips) });

            // Reopening an open panel draws it on top without moving it in the stack.
            PanelController.DisplayPanel(UIPanelEnum.ClearancePanel);
            Assert.Same(clearance, PanelController.GetCurrentPanel());
            // Clearance now draws highest at 12 and tips drops to 8, but tips stays top of the
            // stack.
            Assert.Equal(new[] { 0, 12, 8 }, new[] { depth(login), depth(clearance), depth(tips) });
            Assert.Equal(UIPanelEnum.TipsforBuyCoinPanel, PanelController.GetTopPanel());

            PanelController.HidePanel(UIPanelEnum.TipsforBuyCoinPanel);
            Assert.False(tips.gameObject.activeSelf);
            // A hidden panel's depth is set to −1, and the panel beneath it becomes top and
            // current.
            Assert.Equal(-1, depth(tips));
            Assert.Equal(UIPanelEnum.ClearancePanel, PanelController.GetTopPanel());
            Assert.Same(clearance, PanelController.GetCurrentPanel());

            PanelController.HideAllPanel();
            // Every panel, the login panel included, ends up closed and inactive.
            Assert.All(new[] { login, clearance, tips }, p => Assert.False(p.isOpen || p.gameObject.activeSelf));
        }
    }

    [Fact]
    public void NotifyReachesTheOpenPanelsHandlerByNameWithAndWithoutAnArgument()
    {
        using (var host = new GameHost())
        {
            MapPanel map = Login(host);
            // The string argument is passed to the map's handler and shown as the countdown.
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateTimeToResumeLabel, "03:05");
            Assert.Equal("03:05", map._timeToResumeLabel.text);

            ConfigContext.Instance.GetPlayerInfoByID("001").star = 2;
            // With no argument, the handler reads the star total again: 2 of 6.
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateStarLabel);
            Assert.Equal("2/6", map._starLabel.text);

            // Passing false disables the button colliders, so the shop tap finds nothing to hit.
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnButtonEnable, false);
            Assert.False(map._shopButton.GetComponent<BoxCollider>().enabled);
            Assert.False(Device.Tap("_shopButton"));
        }
    }
}
