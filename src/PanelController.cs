/*
 * Manages UI panels through a single static instance, and the static methods forward to whichever
 * controller last ran Awake. Panels are instantiated from panelList prefabs on first show, cached
 * in panelDic by type and reused afterwards. openedList keeps the order of open panels, with its
 * last entry treated as the top. Showing a panel activates it, recomputes sorting depths from that
 * order and calls DelayOpen. Closing a panel removes it from the list and makes the new top
 * current. Awake must run before any static call, and Start opens defaultPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
public class PanelController : GameBaseBehaviour{
	/// <summary>
	/// 默认页面
	/// </summary>
	public UIPanelEnum defaultPanel;

	/// <summary>
	/// 当前面板
	/// </summary>
	private GameBasePanel _currentPanel = null;
	/// <summary>
	/// Set by ShowPanel and ClosePanel; after a close it holds the panel of the new top type, or
	/// null once the list is empty.
	/// </summary>
	public GameBasePanel currentPanel
	{
		get{
            return _currentPanel;
		}
	}

	/// <summary>
	/// 面板父物体
	/// </summary>
	public Transform panelParent;
	
	/// <summary>
	/// 面板预制物列表
	/// </summary>
	public List<PanelInfo> panelList;
	
	[Serializable]
	public class PanelInfo{
		public UIPanelEnum type;
		public Transform prefab;
	}
	
    private int openedCount = 0;//目前已打开界面的数量
    public List<UIPanelEnum> openedList;
	
	/// <summary>
	/// Holds every panel created so far, whether open or not. DisposeAllPanel deactivates the
	/// entries but keeps them, so a later show reuses the same object.
	/// </summary>
	private Dictionary<UIPanelEnum, GameObject> panelDic;
	
	private Camera uiCamera;
	
	/// <summary>
	/// Awake overwrites this unconditionally, so with two controllers the later one wins, and
	/// OnDestroy clears it only for the current owner.
	/// </summary>
	private static PanelController _instance = null;

	/// <summary>
	/// 打开一个界面
	/// </summary>
	/// <param name="panelType">界面类型</param>
	/// <returns></returns>
	public static bool DisplayPanel(UIPanelEnum type)
	{
		if (_instance == null)
		{
			Debug.LogError("panel controller is not find!!!");
		}
		return _instance.ShowPanel(type);
	}

    /// <summary>
    /// Lets the caller supply a WindowInfo; ShowPanel overwrites its selfPanel with the requested
    /// type before calling DelayOpen.
    /// </summary>
    public static bool DisplayPanel(UIPanelEnum type, WindowInfo param) {
		if (_instance == null)
		{
			Debug.LogError("panel controller is not find!!!");
		}
		return _instance.ShowPanel(type, param);
	}
	
	/// <summary>
	/// 根据位置打开一个页面
	/// </summary>
	/// <param name="type">页面类型</param>
	/// <param name="pos">打开位置</param>
	/// <returns></returns>
	public static bool DisplayPanel(UIPanelEnum type, Vector3 pos, Quaternion roat)
	{
		if (_instance == null)
		{
			Debug.LogError("panel controller is not find!!!");
		}
        return _instance.ShowPanel(type, pos, roat);
    }
	
	/// <summary>
	/// 关闭一个界面
	/// </summary>
	/// <param name="type">界面类型</param>
	public static void HidePanel(UIPanelEnum type)
	{
		if (_instance == null)
		{
			Debug.LogError("panel controller is not find!!!");
		}
		_instance.DisposePanel(type);
	}
	
	public static void HideAllPanel()
	{
		if (_instance == null)
		{
			Debug.LogError("panel controller is not find!!!");
		}
		_instance.DisposeAllPanel();
	}
	
	public static GameBasePanel GetCurrentPanel()
	{

		if (_instance == null)
		{
			Debug.LogError("panel controller is not find!!!");
		}
		return _instance.currentPanel;
	}

    public static UIPanelEnum GetTopPanel() {
        if (_instance == null) {
            Debug.LogError("panel controller is not find!!!");
        }
        return _instance.GetTopPanelType();
    }

    public static GameBasePanel GetOpenedPanelByType(UIPanelEnum type){
		if (_instance == null)
		{
			Debug.LogError("panel controller is not find!!!");
		}
        
		GameObject obj = _instance.GetOpenedObjectByType (type);
		if(obj == null)
		{
			return null;
		}
		return obj.GetComponent<GameBasePanel>();
	}

    public static bool HasPanelOpened(UIPanelEnum type)
    {
        if(_instance == null)
        {
            Debug.LogError("panel controller is not find!!!");
        }
        return _instance.HasOpened(type);
    }

	void Awake()
	{
		_instance = this;
		panelDic = new Dictionary<UIPanelEnum, GameObject>();
        openedList = new List<UIPanelEnum>();
	}
	
	// Use this for initialization
	void Start () {
		if (panelParent == null)
		{
            // FindChild looks only at direct children named PanelParent. If there is none,
            // panelParent stays null and null is passed as the parent to CreateGameObject.
            panelParent = this.transform.FindChild("PanelParent");
        }

		// A defaultPanel of None makes ShowPanel return false without opening anything.
		ShowPanel(defaultPanel);
	}

	/// <summary>
	/// Clears _instance when this is the live controller, so any static call made after that point throws.
	/// </summary>
	void OnDestroy()
	{
        _currentPanel = null;
        
        openedList.Clear();
        openedList = null;
        
        panelDic.Clear();
        panelDic = null;
        
        openedCount = 0;
        
        panelList.Clear();
        panelList = null;
        
       if (_instance == this)
       {
           _instance = null;
       }
	}

	/// <summary>
	/// 获取某个界面的页面；
	/// </summary>
	/// <param name="type">界面类型</param>
	/// <returns></returns>

	public GameObject GetOpenedObjectByType(UIPanelEnum type)
	{
        // Membership in openedList is checked first, so a cached but closed panel is not returned
        // even when its object is still active.
        bool isSave = false;
        for(int i = 0; i < openedList.Count; i++)
        {
            if(type == openedList[i])
            {
               isSave = true;
               break; 
            }
        }
		if(!isSave)
		{
			return null;
		}
		GameObject obj = GetGameObject(type);
		if(obj == null || (!obj.activeSelf))
		{
			return null;
		}
		return obj;
	}

    //获得目前最上层界面的类型
    public UIPanelEnum GetTopPanelType() {
        UIPanelEnum type = UIPanelEnum.None;
        if (openedList.Count > 0) {
            // The last entry is the type most recently added. Reopening a type that is already in
            // the list does not move it to the end.
            type = openedList[openedList.Count-1];
        }
        return type;
    }

    protected override void Dispose(bool disposing){
		// Destroys the GameObject only on the first call with disposing true; any later call just
		// sets the flag.
		if(!_disposed && disposing)
            DestroyObject(this.gameObject);
		_disposed = true;
	}
//-----------------------Private----------------
	private GameObject GetGameObject(UIPanelEnum type){
		foreach (KeyValuePair<UIPanelEnum, GameObject> kv_pair in  panelDic){
			if(kv_pair.Key.Equals(type)){
				return kv_pair.Value;
			}
		}
		return null;
	}
	
	private bool SwitchPanel(UIPanelEnum soureType, UIPanelEnum destType)
	{
		return false;
	}

    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="type">界面类型</param>
    /// <returns></returns>
    private bool ShowPanel(UIPanelEnum type) {
        if (type == UIPanelEnum.None) {
            return false;
        }
        WindowInfo info = new WindowInfo();
        info.parentPanel = UIPanelEnum.None;
        return ShowPanel(type, info);
    }

    /// <summary>
    /// 显示指定位置界面
    /// </summary>
    /// <param name="type">界面类型</param>
    /// <param name="pos">界面位置</param>
    /// <returns></returns>
    private bool ShowPanel(UIPanelEnum type, UnityEngine.Vector3 pos, UnityEngine.Quaternion rotation) {
        // An existing panel returns true without being moved. A new one is positioned and cached,
        // but in neither case is the type added to openedList or DelayOpen called.
        GameObject panelObj = GetGameObject(type);
        if (panelObj != null) {
            return true;
        }
        GameObject obj = CreateGameObject(type, panelParent);
        if (obj != null) {
            obj.transform.localPosition = pos;
            obj.transform.localRotation = rotation;
            panelDic[type] = obj;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 加载窗体
    /// </summary>
    /// <param name="type">窗体类型</param>
    /// <returns>是否加载成功</returns>
    private bool ShowPanel(UIPanelEnum type, WindowInfo param) {
        // A cached panel is reopened in place. A new one is opened before it is stored in
        // panelDic, so GetGameObject does not find it while that first open runs.
        GameObject panelObj = GetGameObject(type);
        if (panelObj != null) {
            ShowPanel(type, panelObj.transform, param);
            return true;
        }
        GameObject obj = CreateGameObject(type, panelParent);
        if (obj != null) {
            ShowPanel(type, obj.transform, param);
            panelDic[type] = obj;
            return true;
        }
        return false;
    }

    private void ShowPanel(UIPanelEnum type, Transform PanelObj, WindowInfo param) {
        if (!PanelObj.gameObject.activeSelf) {
            GameObjectUtil.ActiveChildren(PanelObj.gameObject, true);
        }
        GameBasePanel panel = PanelObj.GetComponent<GameBasePanel>();
        // Depths are refreshed before the new type is appended. With A and B open, showing C sets
        // A to 0 and B to 4, and C then opens at 3 * 4 = 12.
        UpdatePanelsDepth();
        if (panel != null) {
            _currentPanel = panel;
            if (!openedList.Contains(type)) {
                openedList.Add(type);
            }
            openedCount = openedList.Count;

            int depth = openedCount * 4;
            param.selfPanel = type;
            panel.DelayOpen(param, depth);
        }
    }

    private void UpdatePanelsDepth() {
        for (int i = 0; i < openedList.Count; i++) {
            // Only panels that are in openedList and active get a depth, and each index step adds
            // 4.
            GameBasePanel panel = GetOpenedPanelByType(openedList[i]);
            if (panel != null) {
                panel.SetPanelDepth(i * 4);
            }
        }
    }
	
	public bool HasOpened(UIPanelEnum type)
	{
        for (int i = 0; i < openedList.Count; i++) {
            if (type == openedList[i]) {
                return true;
            }
        }
        return false;
	}
	
	private GameObject CreateGameObject(UIPanelEnum type, Transform parent)
	{
		GameObject retObj = null;
        for (int i = 0; i < panelList.Count; i++)
        {
            // The first entry whose type matches is used. A match with a null prefab logs a
            // warning and yields null, and so does no match at all.
            if (panelList[i].type == type)
            {
                Transform prefab = panelList[i].prefab;
                if (prefab == null)
                {
                    Debug.LogWarning("can not find prefab that name = " + type);
                }
                else
                {
                    retObj = GameObjectUtil.InstantiateObject(prefab, parent, LayerMaskEnum.UI).gameObject;
                }
                break;
            }
        }

        return retObj;
	}
	
	private void ClosePanel(UIPanelEnum type, GameObject go)
	{
		if (go == null) {
			return;
		}
		GameBasePanel panel = go.GetComponent<GameBasePanel>();
		if(panel != null)
		{
			// The current panel is recomputed from the list after the removal, so closing a lower
			// panel leaves the current panel on the top type.
			if(openedList.Contains(type))
			{
				openedList.Remove(type);
			}
			if(openedList.Count > 0)
			{
				UIPanelEnum currentType = openedList[openedList.Count - 1];
				_currentPanel = GetGameObject(currentType).GetComponent<GameBasePanel>();
			}
			else
			{
				_currentPanel = null;
			}
			
               // Close runs after openedList and _currentPanel have been updated, so the panel is
               // already out of the list when Close is called.
               panel.Close();

			openedCount = openedList.Count;
		}
	}
	
	private void DisposeAllPanel()
	{
		// openedList and _currentPanel are cleared here, so HasOpened and GetTopPanel no longer
		// report the old panels.
		openedCount = 0;
		openedList.Clear();
		_currentPanel = null;
		foreach (KeyValuePair<UIPanelEnum, GameObject> kv_pair in panelDic)
		{
			// Objects are deactivated through GameObjectUtil.ActiveChildren but stay in panelDic,
			// so ShowPanel reactivates them instead of instantiating new ones.
			GameBasePanel bp = kv_pair.Value.GetComponent<GameBasePanel>();
			if (bp != null)
			{
				bp.Close();
			}
		    GameObjectUtil.ActiveChildren(kv_pair.Value,false);
		}
	}
	
	private void DisposePanel(UIPanelEnum type)
	{
		// A type that was never created is ignored. A created one goes through ClosePanel whether
		// or not it is in openedList.
		GameObject obj = GetGameObject(type);
		if(obj == null)
		{
			return;
		}
		ClosePanel(type, obj);
	}
}
