// The map scene builder (UITest) and the prefabs the map loads from Resources.
// The scene's roots: the map camera "tk2dCamera" (the main camera), the map "BackGround" (BackGroundControl, a
// transform root, since markers and clouds send their clicks to transform.root), the path "PhotoPath", EasyTouch,
// the ConditionManager that the use-item dialog reaches (ConditionManager.Start names the map among its scenes),
// and the NGUI root whose PanelController opens MapPanel first. Every other panel of the map comes from UIRoot's
// panel list; a panel whose prefab needs more than its class gets a PanelPrefabs entry (Scenes.cs), registered with
// the prefabs it loads in RegisterMapDialogs.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Bottom and top of the map path, in world units: level i of n sits at i/n of the way.</summary>
    const float MapBottom = 0f, MapTop = 60f;

    static partial void RegisterMap()
    {
        Player.RegisterScene("UITest", UITest);
        Player.RegisterPrefab("Component/TkChooseLevel", LevelMarker);
        Player.RegisterPrefab("Component/CloudLock", Cloud);
        Player.RegisterPrefab("Icon/BG2dSprite", () => Sprite("BG2dSprite", null).gameObject);
        RegisterMapDialogs();
    }

    /// <summary>The map's dialogs: their PanelPrefabs entries and the prefabs they load (MapDialogs.cs).</summary>
    static partial void RegisterMapDialogs();

    public static void UITest()
    {
        var camera = new GameObject("tk2dCamera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<tk2dCamera>();

        var map = new GameObject("BackGround");
        GameObject player = Child("PlayerSelf", map);
        player.AddComponent<PlayerButton>();
        Sprite("MyPicture", player.transform);
        Child("LevelParent", map);
        Child("BGParent", map);
        Child("CloudsParent", map);
        map.AddComponent<BackGroundControl>();

        // The path the markers, clouds and player sit on: two bezier segments up the map, in LTBezierPath's order
        // (start, end handle, start handle, end); beside it PathEdit, the editor's helper that lays out its points.
        var path = new GameObject("PhotoPath");
        path.AddComponent<PhotoPath>();
        GameObject points = Child("Path", path);
        path.AddComponent<PathEdit>()._path = points.transform;
        float mid = (MapBottom + MapTop) / 2f;
        points.AddComponent<LeanTweenPath>().vec3 = new[]
        {
            new Vector3(0f, MapBottom, 0f), new Vector3(-3f, mid - 10f, 0f), new Vector3(3f, MapBottom + 10f, 0f), new Vector3(0f, mid, 0f),
            new Vector3(0f, mid, 0f), new Vector3(3f, MapTop - 10f, 0f), new Vector3(-3f, mid + 10f, 0f), new Vector3(0f, MapTop, 0f),
        };

        new GameObject("EasyTouch").AddComponent<EasyTouch>();
        new GameObject("ConditionManager").AddComponent<ConditionManager>();
        UIRoot(UIPanelEnum.MapPanel);
    }

    /// <summary>Component/TkChooseLevel: a level marker whose click goes to BackGroundControl.ChooseLevelHandle.</summary>
    static GameObject LevelMarker()
    {
        var root = new GameObject("TkChooseLevel");
        root.AddComponent<BoxCollider>();
        root.AddComponent<tk2dUIItem>().SendMessageOnClickMethodName = "ChooseLevelHandle";
        LevelChoose level = root.AddComponent<LevelChoose>();
        level.tk2dUIItem = root.GetComponent<tk2dUIItem>();
        level._spriteIn = Sprite("LevelButton", root.transform);
        level._levelButton = level._spriteIn.gameObject.AddComponent<tk2dUITweenItem>();
        level._levelLabel = Child("LevelLabel", level._spriteIn.gameObject).AddComponent<tk2dTextMesh>();
        level.starShow = Child("Stars", root).AddComponent<StarShow>();
        for (int i = 1; i <= 3; i++) Sprite("Star" + i, level.starShow.transform);
        return root;
    }

    /// <summary>Component/CloudLock: the cloud over a locked area, with its lock button.</summary>
    static GameObject Cloud()
    {
        var root = new GameObject("CloudLock");
        root.AddComponent<BoxCollider>();
        root.AddComponent<tk2dUIItem>().SendMessageOnClickMethodName = "ChooseLevelHandle";
        CloudLock cloud = root.AddComponent<CloudLock>();
        cloud._cloudTran = Sprite("Cloud", root.transform).transform;
        GameObject button = Child("LockButton", root);
        button.AddComponent<tk2dUITweenItem>();
        cloud._lockSprite = Sprite("Lock", button.transform);
        cloud._unLockSprite = Sprite("UnLock", button.transform);
        return root;
    }

    /// <summary>A tk2d sprite with the mesh renderer it draws through.</summary>
    static tk2dSprite Sprite(string name, Transform parent)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<tk2dSprite>();
    }
}
