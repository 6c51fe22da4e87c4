/*
 * Checks task conditions, popup words, a leaderboard row and the SoundTest and SavePhotoTest
 * scripts. The task tests need no GameHost: a GameTask is initialised from a TaskConfigData and
 * checked against TaskData snapshots, and TaskNode trees join ReachLevel and StarsMoreThan leaves
 * under And and Or nodes. The other tests run inside a GameHost. SavePhotoTest is fed a PNG by a
 * local HttpListener while the test steps the Player until the file appears.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class TaskTests
{
    [Fact]
    public void ScoreAtLevelTaskIsAcceptedAndCompletedOnlyWhenEveryLeafOfItsAndNodesHolds()
    {
        GameTask task = new TaskScoreAtLevel();
        // Item 7 is listed twice in rewards, and Reward.Rewards tallies it as a count of 2.
        task.Init(new TaskConfigData { id = 1, type = TaskType.ScoreAtLevel, acceptLevel = 3, targetLevelToReach = 5, rewards = new List<int> { 7, 7 } });

        // Acceptable from acceptLevel 3 upward; Update reports completion only once
        // targetLevelToReach 5 is reached.
        Assert.False(task.Acceptable(new TaskData { currentLevel = 2 }));
        Assert.True(task.Acceptable(new TaskData { currentLevel = 3 }));
        Assert.False(task.Update(new TaskData { currentLevel = 4 }));
        Assert.True(task.Update(new TaskData { currentLevel = 5 }));
        Assert.Equal(2, task.Reward.Rewards[7]);
    }

    [Fact]
    public void OrNodeHoldsOnAnyTrueLeafAndAndNodeOnlyOnAllInATree()
    {
        var or = new TaskNodeOr();
        or.AddChild(new ReachLevel(5));
        or.AddChild(new StarsMoreThan(10));
        var and = new TaskNodeAnd();
        and.AddChild(or);
        and.AddChild(new ReachLevel(2));
        TaskNode root = and;

        // Level 4 with 9 stars fails both Or leaves; 10 stars passes StarsMoreThan(10), so it
        // holds at 10; level 5 passes ReachLevel(5); level 1 fails the And's ReachLevel(2) even
        // though the Or holds.
        Assert.False(root.Update(new TaskData { currentLevel = 4, currentStars = 9 }));
        Assert.True(root.Update(new TaskData { currentLevel = 4, currentStars = 10 }));
        Assert.True(root.Update(new TaskData { currentLevel = 5, currentStars = 0 }));
        Assert.False(root.Update(new TaskData { currentLevel = 1, currentStars = 10 }));
        // Empty nodes: an Or with no children is false and an And with no children is true.
        Assert.False(((TaskNode)new TaskNodeOr()).Update(new TaskData()));
        Assert.True(((TaskNode)new TaskNodeAnd()).Update(new TaskData()));
    }

    [Fact]
    public void PopupWordIsFoundByKeyAndAMissingKeyGivesEmptyText()
    {
        using (new GameHost())
        {
            // The second call inserts its argument into the stored text; an unknown key yields ""
            // rather than throwing.
            Assert.Equal("购买成功", WordsManager.GetPopupwin("BuySuccess"));
            Assert.Equal("是否使用 锤子？", WordsManager.GetPopupwin("UseItem", "锤子"));
            Assert.Equal("确定要退出游戏吗？", WordsManager.GetPopupwin("ExitGame"));
            Assert.Equal("", WordsManager.GetPopupwin("NoSuchKey"));
        }
    }

    [Fact]
    public void LeaderboardRowShowsRankNameAndScore()
    {
        using (new GameHost())
        {
            // The row is built from a prefab made by the factory, then instantiated as a copy, as
            // the game would do.
            GameObject prefab = Player.Prefab(() => { var g = new GameObject("Row"); g.AddComponent<LeaderboardComponent>(); return g; });
            var row = ((GameObject)Object.Instantiate(prefab)).GetComponent<LeaderboardComponent>();
            row.UpdateComponent(new LeaderboardData { rank = 3, nickname = "ann", score = 1200 });
            Assert.Equal("3|ann|1200", row._rankLabel.text + "|" + row._nameLabel.text + "|" + row._scoreLabel.text);
        }
    }

    [Fact]
    public void SoundTestPlaysTheSceneMusicOnlyWhenALevelSceneHasLoaded()
    {
        using (var host = new GameHost())
        {
            host.Boot();
            // The clip is set before the map loads, to show that the map scene issues no looped
            // play request and a level scene does.
            Object.FindObjectOfType<SoundTest>().playSceneMusic = new AudioClip { name = "LevelMusic" };
            Assert.True(Player.RunUntil(() => Device.Tap("_startTouristButton"), 5));
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "UITest" && !Loader.loading, 10));
            Assert.DoesNotContain("Play LevelMusic loop=True", SoundManager.requests);

            Loader.LoadScene("Lv_001");
            Assert.True(Player.RunUntil(() => Application.loadedLevelName == "Lv_001" && !Loader.loading, 10));
            Assert.Contains("Play LevelMusic loop=True", SoundManager.requests);
            Assert.True(SoundManager.Instance.ignoreLevelLoad);
        }
    }

    [Fact]
    public void SavePhotoTestWritesTheDownloadedImageAsPngUnderResources()
    {
        using (var host = new GameHost())
        using (var http = new HttpListener())
        {
            // The same free-port trick as the server tests, here for the HttpListener prefix.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            http.Prefixes.Add(url);
            http.Start();
            byte[] png = new Texture2D(2, 3).EncodeToPNG();
            // Answers a single request with the PNG bytes of a 2 x 3 texture.
            http.GetContextAsync().ContinueWith(t => { t.Result.Response.OutputStream.Write(png, 0, png.Length); t.Result.Response.Close(); });
            // Created first because the script writes its file under Resources in the data
            // directory.
            Directory.CreateDirectory(Path.Combine(host.DataDir, "Resources"));

            // Left inactive, so that its Awake never asks the script's own outside address; the same
            // download routine is started on the local answer instead.
            var go = new GameObject("SavePhotoTest");
            go.SetActive(false);
            var photo = go.AddComponent<SavePhotoTest>();
            photo._tk = new GameObject("tk").AddComponent<tk2dSpriteFromTexture>();
            photo._tx = new GameObject("tx").AddComponent<UITexture>();
            // GETTexture is private, so it is fetched by reflection and started on the active _tk
            // component, since an inactive GameObject cannot run coroutines.
            var routine = (IEnumerator)typeof(SavePhotoTest).GetMethod("GETTexture", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(photo, new object[] { url + "photo.jpg" });
            photo._tk.StartCoroutine(routine);

            string file = Path.Combine(host.DataDir, "Resources/myPicoh.png");
            // Each spin steps the Player so the coroutine advances, for up to 5 s; the saved bytes
            // must then equal the served PNG.
            Assert.True(SpinWait.SpinUntil(() => { Player.Step(); return File.Exists(file); }, 5000));
            Assert.Equal(png, File.ReadAllBytes(file));
        }
    }
}
