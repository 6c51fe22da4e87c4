using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player for one test: the start's builders registered, a new data folder (or a given one, for a
/// restart), and the game's static state (singletons, static events and flags) cleared, as a new process has it.</summary>
public sealed class GameHost : IDisposable
{
    public readonly string DataDir;
    readonly bool _ownsDir;

    /// <summary>Without a server URL the game runs offline, as the start's scene has it when GAME_SERVER_URL is unset,
    /// and its online check is pointed at a closed local port, so that nothing asks an outside host.</summary>
    public GameHost(string dataDir = null, string serverUrl = null)
    {
        Player.Reset();
        ClearStatics();
        _ownsDir = dataDir == null;
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl ?? "http://127.0.0.1:" + ClosedPort());
        Scenes.Register();
        if (serverUrl == null)
            Player.RegisterScene("StartGame", () =>
            {
                Scenes.StartGame();
                UnityEngine.Object.FindObjectOfType<TileGameManager>().isConnectServer = false;
                UnityEngine.Object.FindObjectOfType<GameConfigManager>().onlineMode = false;
            });
    }

    static int ClosedPort()
    {
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Loads StartGame and runs until the boot chain has finished and LoginPanel is open.</summary>
    public void Boot()
    {
        Player.LoadScene("StartGame");
        // The online check is a real request: wait for it on the wall clock.
        bool realTime = Player.RealTime;
        Player.RealTime = true;
        try
        {
            Assert.True(Player.RunUntil(() => GameConfigManager.Instance != null && SocialPlatformManager.GetInstance().initialized
                && Panel<LoginPanel>() != null, 10f), "the game did not boot");
        }
        finally { Player.RealTime = realTime; }
    }

    /// <summary>The open panel of that class, or null.</summary>
    public static T Panel<T>() where T : GameBasePanel
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(p => p.isOpen && p.gameObject.activeInHierarchy);
    }

    public void Dispose()
    {
        Player.Reset();
        ClearStatics();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        if (_ownsDir) try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }

    /// <summary>Sets the game's static fields (and the plug-ins' static events) back to what a new process has.</summary>
    static void ClearStatics()
    {
        foreach (Type t in typeof(GameManager).Assembly.GetTypes().Concat(typeof(EasyTouch).Assembly.GetTypes()))
        {
            if (t.IsGenericTypeDefinition) continue;
            bool game = t.Assembly == typeof(GameManager).Assembly;
            if (!game && (t.Namespace == "UnityEngine")) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral || f.IsInitOnly || f.Name.Contains("BackingField") && !typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                bool isDelegate = typeof(Delegate).IsAssignableFrom(f.FieldType);
                if (!game && !isDelegate) continue;
                if (game && (f.FieldType == typeof(float) || f.FieldType == typeof(double))) continue;
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
        }
    }
}
