/*
 * Checks start-up through GameHost, each test with its own host. Boot reaches the StartGame scene
 * with the login panel open, the store read from the game config and the social platform file
 * written under the host's data folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootReachesStartGameWithTheConfigReadAndLoginPanelOpen()
    {
        using (var host = new GameHost())
        {
            host.Boot();
            Assert.Equal("StartGame", Application.loadedLevelName);
            Assert.Equal(StoreEnum.UnibillStore, GameConfigManager.Instance.currentStore);
            Assert.NotNull(GameHost.Panel<LoginPanel>());
            Assert.True(File.Exists(Path.Combine(host.DataDir, "PlayerInfos/SocialPlatform.txt")));
        }
    }

    [Fact]
    public void SocialPlatformIsReadWhenSavedAndWrittenAsNoneWhenAbsent()
    {
        using (var host = new GameHost())
        {
            string path = Path.Combine(host.DataDir, "PlayerInfos/SocialPlatform.txt");
            // With no saved file, Init writes "None" and sets the platform to None.
            SocialPlatformManager.GetInstance().Init();
            Assert.Equal("None", SaveLoadManager.GetString(path, true));
            Assert.Equal(SocialPlatformEnum.None, SocialPlatformManager.GetInstance().currentPlatformType);

            SaveLoadManager.SaveString("Facebook", path, true);
            // A new manager is made so that Init reads the saved "Facebook" afresh.
            var next = new SocialPlatformManager();
            next.Init();
            Assert.Equal(SocialPlatformEnum.Facebook, next.currentPlatformType);
        }
    }

    [Fact]
    public void GameConfigFallsBackToTheLocalFileWhenTheRemoteTextIsEmpty()
    {
        using (var host = new GameHost())
        {
            host.Boot();
            GameConfigManager config = GameConfigManager.Instance;
            // The remote-config handler is private and reached by reflection.
            var arrived = typeof(GameConfigManager).GetMethod("OnGameConfigRemoteInfoArrived", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            // A full remote text replaces the booted values: the store becomes AppStore and
            // interstitials go off.
            arrived.Invoke(config, new object[] { "{\"device\":0,\"store\":1,\"interstitial\":0,\"banner\":0,\"offerwall\":0,\"rate\":0,\"notify\":0,\"toggleInterstitial\":\"false\",\"toggleBanner\":\"false\",\"toggleOfferWall\":\"false\",\"toggleRateMe\":\"false\",\"toggleNotify\":\"false\",\"interstitialKey\":\"\",\"interstitialSecret\":\"\",\"bannerKey\":\"\",\"bannerSecret\":\"\",\"offerWallKey\":\"\",\"offerWallSecret\":\"\"}" });
            Assert.Equal(StoreEnum.AppStore, config.currentStore);
            Assert.False(config.toggleInterstitial);

            // An empty remote text sends the config back to the local file, whose values are the
            // booted ones: UnibillStore with interstitials on.
            arrived.Invoke(config, new object[] { "" });
            Assert.Equal(StoreEnum.UnibillStore, config.currentStore);
            Assert.True(config.toggleInterstitial);
        }
    }
}
