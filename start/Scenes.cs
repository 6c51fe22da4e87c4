// The scene builders: each creates the root objects that the scene held, with the game's real classes, and sets
// only the inspector values that the code depends on. Scene files and art are not here.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Registers every scene and prefab builder with the player.</summary>
    public static void Register()
    {
        Player.RegisterScene("StartGame", StartGame);
        Player.RegisterScene("LoaderScene", LoaderScene);
        Player.RegisterScene("Empty", () => { });
        RegisterMap();
        RegisterLevel();
        RegisterOthers();
        RegisterBlockers();
        RegisterItems();
        RegisterEnding();
        RegisterActors();
    }

    /// <summary>Prefabs and scenes of each board area, in their own files where the area has any (BlockersPrefabs.cs,
    /// ItemsPrefabs.cs, EndingPrefabs.cs, ActorsPrefabs.cs).</summary>
    static partial void RegisterBlockers();
    static partial void RegisterItems();
    static partial void RegisterEnding();
    static partial void RegisterActors();

    /// <summary>The map scene UITest and its prefabs (MapScene.cs).</summary>
    static partial void RegisterMap();
    /// <summary>The level scenes Lv_NNN and the board prefabs (LevelScene.cs).</summary>
    static partial void RegisterLevel();
    /// <summary>The other scenes and prefabs (OtherScenes.cs).</summary>
    static partial void RegisterOthers();

    /// <summary>True when GAME_SERVER_URL names the game server.</summary>
    public static bool Online { get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")); } }

    public static void StartGame()
    {
        var manager = new GameObject("GameManager") { tag = "GameManager" };
        manager.AddComponent<GameManager>();
        manager.AddComponent<TileConfigData>();
        TileGameManager game = manager.AddComponent<TileGameManager>();
        game.isConnectServer = Online;
        game.loadFromConfig = true; // levels read their settings from Level_Config
        Child("RayCaster", manager).AddComponent<RayCaster>();
        manager.AddComponent<SoundTest>(); // asks for the music of each level scene the Loader brings in

        // The services that every later scene uses sit under the kept manager object.
        Child("ConnectionManager", manager).AddComponent<ConnectionManager>().ratePopUpIteration = 5;
        GameConfigManager config = new GameObject("GameConfigManager").AddComponent<GameConfigManager>();
        config.currentConfigName = GameConfigEnum.AndroidGooglePlay1;
        config.onlineMode = Online;
        Child("PluginsManager", manager).AddComponent<PluginsManager>().useFlurry = true;
        CurveLibrary curves = Child("CurveLibrary", manager).AddComponent<CurveLibrary>();
        curves.exceptionTran = Child("ExceptionTran", curves.gameObject).AddComponent<ExceptionTran>();

        new GameObject("AdvTester").AddComponent<AdvTester>();
        UIRoot(UIPanelEnum.LoginPanel);
    }

    static void LoaderScene()
    {
        var loader = new GameObject("Loader").AddComponent<Loader>();
        GameObject splash = Child("SplashRoot", loader.gameObject);
        splash.AddComponent<SplashRoot>();
        Animator animator = splash.AddComponent<Animator>();
        animator.AddState("Splash", 1f, false);
        animator.AddEvent("Splash", 0.5f, "OnAnimationIn");
        animator.AddEvent("Splash", 1f, "OnAnimationOut");
        animator.Play("Splash");
    }

    /// <summary>Extra build steps of a panel prefab (children or inspector values its class needs), by panel.</summary>
    public static readonly Dictionary<UIPanelEnum, Action<GameObject>> PanelPrefabs = new Dictionary<UIPanelEnum, Action<GameObject>>();

    /// <summary>The NGUI root: the UI camera, the bottom camera (the battle's, which hits shake), a main camera unless
    /// the scene has one, and a PanelController that holds one prefab per panel class (built further by PanelPrefabs,
    /// its buttons given their colliders) and opens the scene's first panel.</summary>
    public static PanelController UIRoot(UIPanelEnum first)
    {
        var root = new GameObject("UI Root") { layer = LayerMask.NameToLayer("UI") };
        Child("Camera", root).AddComponent<Camera>().tag = "UICamera";
        GameObject battleCamera = Child("ButtomCamera", root);
        battleCamera.AddComponent<Camera>().tag = "ButtomCamera";
        battleCamera.AddComponent<CameraShake>();
        if (GameObject.FindGameObjectWithTag("MainCamera") == null)
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        PanelController panels = root.AddComponent<PanelController>();
        panels.defaultPanel = first;
        panels.panelParent = Child("PanelParent", root).transform;
        panels.panelList = new List<PanelController.PanelInfo>();
        foreach (UIPanelEnum type in Enum.GetValues(typeof(UIPanelEnum)))
        {
            Type panelClass = typeof(GameBasePanel).Assembly.GetType(type.ToString());
            if (panelClass == null || !typeof(GameBasePanel).IsAssignableFrom(panelClass)) continue;
            GameObject prefab = ButtonColliders(Player.Prefab(() =>
            {
                var go = new GameObject(type.ToString());
                go.AddComponent<UIPanel>();
                go.AddComponent(panelClass);
                if (PanelPrefabs.TryGetValue(type, out Action<GameObject> build)) build(go);
                return go;
            }));
            panels.panelList.Add(new PanelController.PanelInfo { type = type, prefab = prefab.transform });
        }
        return panels;
    }

    /// <summary>Gives each button of a built prefab (an object named ...Button, such as the placeholders of its
    /// button fields) the BoxCollider that takes its touches, as the prefab holds it.</summary>
    public static GameObject ButtonColliders(GameObject prefab)
    {
        foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true))
            if (t.name.EndsWith("Button") && t.gameObject.GetComponents<BoxCollider>().Length == 0) t.gameObject.AddComponent<BoxCollider>();
        return prefab;
    }

    /// <summary>A new child placed at its parent (local position zero).</summary>
    public static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name) { layer = parent.layer };
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
