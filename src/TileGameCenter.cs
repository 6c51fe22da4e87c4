/*
 * Positions the tile board and its background blocker vertically after the game manager signals
 * that level setup is finished. Awake caches the camera, the blocker and two anchors, sets both
 * anchors to middle-center, and subscribes to the init event; OnDestroy unsubscribes. PositionMe
 * works out one pixel offset from the normal container size, the grid's column and row counts, and
 * the vertical resolution. It writes that offset to both anchors so the board and background move
 * together.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dCameraAnchor))]
public class TileGameCenter : MonoBehaviour {

    /// <summary>
    /// Set to 17 in Awake, which overrides any value set in the inspector.
    /// </summary>
    public int columnCountMax;
    /// <summary>
    /// Taken again from the grid's x each time the board is positioned.
    /// </summary>
    public int columnCountCurrent;
    private int _rowCountMax;

    private Transform _rootTrans;
    private tk2dCamera _camera;
    private tk2dCameraAnchor _centerAnchor;
    private tk2dCameraAnchor _backgroundAnchor;
    private Transform _blockerRoot;
    private Transform _blocker;

    void Awake()
    {
        columnCountMax = 17;
        _rowCountMax = TileGameManager.Instance.configData.rowCountMax;
        _rootTrans = transform.root;
        _camera = _rootTrans.GetComponent<tk2dCamera>();
        // The scene must contain a BackgroundBlocker, with a Renderer under it, and its own
        // tk2dCameraAnchor.
        _blockerRoot = GameObjectUtil.FindObjectByType<BackgroundBlocker>().transform;
        _blocker = _blockerRoot.GetComponentInChildren<Renderer>().transform;

        _centerAnchor = GetComponent<tk2dCameraAnchor>();
        _centerAnchor.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;

        _backgroundAnchor = _blockerRoot.GetComponent<tk2dCameraAnchor>();
        _backgroundAnchor.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;

        // Subscribing in Awake catches the event even if setup finishes before Start; OnDestroy
        // removes the handler so the manager stops calling this object.
        TileGameManager.Instance.OnGameInitFinishedEvent += OnGameInited;
    }

	void Start () {
	
	}

    void OnGameInited()
    {
        PositionMe();
    }

    private void PositionMe()
    {
        // Container size in pixels is the normal container's height times 100, so 0.8 units gives
        // 80.
        int containerSize = GetContainerSize();
        columnCountCurrent = GetCurrentColumnCount();
        int totalSize = containerSize * columnCountCurrent;
        
        float resolutionY = 0f;
        // The editor, desktop and web players take the camera's target height; devices use
        // Screen.currentResolution.height.
        if (Application.platform == RuntimePlatform.OSXEditor 
         || Application.platform == RuntimePlatform.WindowsEditor)
        {
            resolutionY = _camera.TargetResolution.y;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer
              || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            resolutionY = _camera.TargetResolution.y;
        }
        else if (Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            resolutionY = _camera.TargetResolution.y;
        }
        else
        {
            resolutionY = Screen.currentResolution.height;
        }

        // A 1920-pixel height gives no adjustment. At a height of 960 with 6 grid rows, 960 * 2 *
        // 0.03 = 57.6, and the cast truncates this to 57. More than 8 rows flips the sign.
        float adjustOffset = (1920 - resolutionY) * (8 - TileGameManager.Instance.gridCoordinate.y) * 0.03f;
        int adjustOffset1 = (int)adjustOffset;
        // Half the difference between the width of a full 17-column board and the current board,
        // halved again. With size 80 and 9 columns: (680 - 360) * 0.5 = 160.
        float tmp1 = (columnCountMax * containerSize * 0.5f - totalSize * 0.5f) * 0.5f;
        // Convert.ToInt32 rounds these halves to the nearest whole pixel.
        int adjustOffset2 = System.Convert.ToInt32(tmp1);
        // Ties round to the even integer: a totalSize of 721 gives 360.5, which becomes 360. For
        // 720 the result is 360.
        int containerLoc = System.Convert.ToInt32(totalSize * 0.5f);
        containerLoc = containerLoc + adjustOffset2 - adjustOffset1;//+注释: 容器gameObject应放的位置
        // Continuing the example, 360 + 160 - 57 = 463 pixels. The same value goes to both anchors
        // so the board and background stay aligned.
        _centerAnchor.AnchorOffsetPixels = new Vector2(0, containerLoc);
        _backgroundAnchor.AnchorOffsetPixels = new Vector2(0, containerLoc);
    }

    private int GetCurrentColumnCount()
    {
        Vector2 grid = TileGameManager.Instance.gridCoordinate;
        // The grid's x is converted through its string form, so a whole value such as 9 parses,
        // while a fractional one such as 9.5 throws FormatException.
        int count = System.Convert.ToInt32(grid.x.ToString());
        return count;
    }

    private int GetCurrentRowCount()
    {
        Vector2 grid = TileGameManager.Instance.gridCoordinate;
        int count = System.Convert.ToInt32(grid.y.ToString());
        return count;
    }

    private int GetContainerSize()
    {
        // The first container of type Normal sets the size. If there is none, containerBase stays
        // null and the GetContainerSize call below throws.
        TileContainerBase containerBase = null;
        foreach (TileContainerBase ele in TileGameManager.Instance.currentContainers)
        {
            if (ele.containerType == TileContainerTypeEnum.Normal)
            {
                containerBase = ele;
                break;
            }
        }
        // The scaled height is parsed from its string, so it must print as a whole number; 80.5
        // would throw FormatException.
        float tmp = containerBase.GetContainerSize().y * 100;
        int size = System.Convert.ToInt32(tmp.ToString());
        return size;
    }

    void OnDestroy()
    {
        TileGameManager.Instance.OnGameInitFinishedEvent -= OnGameInited;
    }
}
