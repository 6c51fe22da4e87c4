/*
 * Holds one level's settings as a single shared component: tile spawn probabilities, win
 * conditions, star thresholds and item drops. Awake publishes the instance and, when config
 * loading is on, overwrites four fields with the level's loaded data. Start builds a
 * probability-sorted copy of the spawn table, then 0.1 seconds later copies the board's item count
 * into TileGameManager. ItemSpawn and GetCurrentDropItemType walk dropItemList with the _itemIndex
 * cursor to pick each next drop. SaveLevelConfigToTXT loads the Level_Config resource, overwrites
 * the entry whose id equals sceneID with this component's fields as delimited strings, and writes
 * the JSON back under the project's Resources folder.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UniShare.Json;
using System.Linq;

[System.Serializable]
public class ConditionConfig : MonoBehaviour
{
    /// <summary>
    /// Source table for InitSpawnProbablity; when an element appears more than once, only its first
    /// entry is used.
    /// </summary>
    public List<SpawnProbablityObject> probablitySetting;
    /// <summary>
    /// Each element's first-seen probability, filled in probablitySetting order before the sorted
    /// copy is built.
    /// </summary>
    private Dictionary<TileElementEnum, float> _elementProbablityDic;
    /// <summary>
    /// The same element/probability pairs, added in ascending probability order by
    /// InitSpawnProbablity.
    /// </summary>
    public Dictionary<TileElementEnum, float> sortedElementProbablityDic;
    private float _firstProbablityKey;
    private float _lastProbablityKey;
    private List<Range> _sortedRange;

    public bool hasColliderMask = false;
    public bool collectIce = false;
    public bool collectStone = false;

    public float firstProbablityKey
    {
        get
        {
            return _firstProbablityKey;
        }
    }
    public float lastProbablityKey
    {
        get
        {
            return _lastProbablityKey;
        }
    }
    public List<Range> sortedRange
    {
        get
        {
            return _sortedRange;
        }
    }


    #region Instance
    /// <summary>
    /// Set in Awake, so Instance is null until some ConditionConfig has awakened; if several exist,
    /// the last one to awaken wins.
    /// </summary>
    private static ConditionConfig _instance;
    public static ConditionConfig Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion
    #region  Level Setting(获取关卡ID)
    /// <summary>
    /// Matched against each LocalLevelData.id when saving; if no entry matches, the file is
    /// rewritten with its data unchanged.
    /// </summary>
    public string sceneID = string.Empty;
    public LevelEnum levelType = LevelEnum.Battle;
    public CountEnum countType = CountEnum.Moves;
    public EnemyEnum choseEnemy = EnemyEnum.Evilness;
    public TileSpawnMethodEnum spawnProbablityMethod = TileSpawnMethodEnum.Auto;
    public float enemyBlood = 100;
    public float hamsterBlood = 100;
    public List<int> evilnessAttackList = new List<int>();
    #endregion
    #region  Tile Setting
    [SerializeField]
    public int tileElementCount = 6;//Tile 大类数量
    /// <summary>
    /// Saved as starStage through StarToString; the defaults give "1:1000,2:2000,3:3000".
    /// </summary>
    public int oneStar = 1000;
    public int twoStar = 2000;
    public int threeStar = 3000;
    public bool initTileNoMatch = true;
    public bool refreshTiles = true;
    #endregion

    #region  Condition Win Setting
    /// <summary>
    /// 统称为 WinCondition, 当 Moves count 为0时失败
    /// </summary>
    //Moves 小于等于0 游戏结束
    //score值
    //获得的特定Item
    //No ice remain
    public List<WinConditionData> winConditions = new List<WinConditionData>();
    #endregion
    #region Item Setting and Spawn probabilty method
    public int itemCountBase = 2;
    public int itemCountMax = 4;
    public int itemDropBySteps = 15;
    /// <summary>
    /// Ordered (type, count) pairs whose counts form consecutive index ranges read by
    /// GetCurrentDropItemType; Awake may replace this list with the loaded level's list.
    /// </summary>
    public List<ItemCollectModel> dropItemList = new List<ItemCollectModel>();

    /// <summary>
    /// Parses ';'-separated "type/count" pairs, e.g. "3/2;5/1" gives [(3,2),(5,1)]. An empty
    /// string, a trailing ';' or a pair without '/' makes int.Parse or the index throw, so input
    /// must be well formed.
    /// </summary>
    public static List<ItemCollectModel> ItemStringToList(string _str)
    {
        List<ItemCollectModel> itemListByConfig = new List<ItemCollectModel>();
        string[] itemArray = _str.Split(';');
        for (int i = 0; i < itemArray.Length; i++)
        {
            string[] itemInfo = itemArray[i].Split('/');
            ItemCollectModel getItem = new ItemCollectModel();
            getItem.itemType = (ItemTypeEnum)int.Parse(itemInfo[0]);
            getItem.itemCount = int.Parse(itemInfo[1]);
            itemListByConfig.Add(getItem);
        }
        return itemListByConfig;
    }

    /// <summary>
    /// Inverse of ItemStringToList: each entry adds "type/count;" and the last ';' is cut, so
    /// [(3,2),(5,1)] gives "3/2;5/1"; a null or empty list gives "".
    /// </summary>
    public static string ItemListToString(List<ItemCollectModel> _list)
    {
        string itemStr = string.Empty;
        if (_list == null || _list.Count < 0)
        {
            return itemStr;
        }
        for (int i = 0; i < _list.Count; i++)
        {
            itemStr += (int)_list[i].itemType +"/";
            itemStr += _list[i].itemCount +";";
        }
        if (itemStr.Length > 0)
        {
            itemStr = itemStr.Substring(0, itemStr.Length - 1);
        }
        return itemStr;
    }
    /// <summary>
    /// 从配置文档获取到的Item顺序, 可作为Condition中的Collect,存放时类型为int
    /// </summary>
    int _itemIndex = 0;
    /// <summary>
    /// Cursor into the flattened drop sequence; each GetCurrentDropItemType call advances it by
    /// one, and the setter lets callers rewind or skip.
    /// </summary>
    public int ItemIndex
    {
        get
        {
            return _itemIndex;
        }
        set
        {
            _itemIndex = value;
        }
    }

    int _dropItemCount = 0;
    /// <summary>
    /// Recomputes the sum of all itemCount values on every read, e.g. counts 2 and 3 give 5; with a
    /// null or empty list it returns 0 and leaves _dropItemCount at its previous value.
    /// </summary>
    public int DropItemCount
    {
        get
        {
            int totalCount = 0;
            if (dropItemList == null || dropItemList.Count <= 0)
            {
                return totalCount;
            }
            for (int i = 0; i < dropItemList.Count; i++)
            {
                totalCount += dropItemList[i].itemCount;
            }
            _dropItemCount = totalCount;
            return _dropItemCount;
        }
    }
    /// <summary>
    /// After ItemSpawn it holds at most one type; the setter swaps in a different list object,
    /// which ItemSpawn then clears.
    /// </summary>
    List<ItemTypeEnum> _currentDropItem = new List<ItemTypeEnum>();
    public List<ItemTypeEnum> CurrentDropItem
    {
        get
        {
            return _currentDropItem;
        }
        set
        {
            _currentDropItem = value;
        }
    }

    #endregion
    #region Subfunction
    void Awake()
    {
        // Set first, because InitSpawnProbablity reads the table through Instance. Awake needs
        // TileGameManager.Instance and, when loadFromConfig is set, ConfigContext.Instance to
        // exist already.
        _instance = this;
        // With Level_Config loaded, the level's own settings replace the scene's before any tile reads them.
        LevelInfoData level = TileGameManager.Instance.loadFromConfig ? ConfigContext.Instance.GetLevelInfoByID(Application.loadedLevelName.Substring(3)) : null;
        // The level ID is the scene name without its first three characters, e.g. "abc7" gives
        // "7". Only these four fields are replaced; sceneID, countType, win conditions, star
        // thresholds and probablitySetting keep the scene's values.
        if (level != null) { levelType = level.levelType; tileElementCount = level.tileElementCount; refreshTiles = level.refreshTiles; dropItemList = level.dropItemList; }
    }
    void Start()
    {
        // The sorted table is built synchronously, while the item count is read only after the
        // delay in WaitToInit.
        InitSpawnProbablity();
        WaitToInit();
    }

    /// <summary>
    /// Example: A 0.3, B 0.1, C 0.3 gives sorted keys [0.1, 0.3, 0.3], so the entries are added as
    /// B, A, C. The exact float comparison in First always finds a match, because every key is
    /// copied from the dictionary's own values.
    /// </summary>
    void InitSpawnProbablity()
    {
        _elementProbablityDic = new Dictionary<TileElementEnum, float>();/////初始化字典
        foreach (var set in Instance.probablitySetting)
        {
            if (!_elementProbablityDic.ContainsKey(set.element))
            {
                _elementProbablityDic.Add(set.element, set.probablity);
            }
        }
        List<float> sortedKeys = new List<float>();
        foreach (var kvp in _elementProbablityDic)
        {
            sortedKeys.Add(kvp.Value);
        }
        sortedKeys.Sort();//////排序生成的tile

        sortedElementProbablityDic = new Dictionary<TileElementEnum, float>();
        // Elements are found again by probability value, skipping ones already added, so elements
        // with the same value each keep their own entry.
        foreach (var key in sortedKeys)
        {
            TileElementEnum element = _elementProbablityDic.First(x => x.Value == key && !sortedElementProbablityDic.ContainsKey(x.Key)).Key;
            sortedElementProbablityDic.Add(element, key);////把value赋值给key
        }
    }
    void WaitToInit()
    {
        // The 0.1 second wait means currentItemInScreen is set after other objects' Start methods
        // in the same frame have run.
        ScheduledTaskManager.main
            .WaitFor(0.1f)
            .Then(() =>
        {
            int itemCount = TileGameManager.Instance.GetItemCount();

            TileGameManager.Instance.currentItemInScreen = itemCount;
        });
    }

    /// <summary>
    /// Each call replaces the contents with exactly one type and advances _itemIndex; with no drop
    /// list the result stays empty and the cursor does not move.
    /// </summary>
    public void ItemSpawn()
    {
        _currentDropItem.Clear();
        if (dropItemList == null || dropItemList.Count <= 0)
        {
            return;
        }
        _currentDropItem.Add(GetCurrentDropItemType());
        
    }

    /// <summary>
    /// The counts act as cumulative ranges. For [(X,2),(Y,3)], indices 0–1 give X, 2–4 give Y, and
    /// 5 or more give None because no range matches. The index still advances after a None result.
    /// </summary>
    ItemTypeEnum GetCurrentDropItemType()
    {
        ItemTypeEnum type = ItemTypeEnum.None;
        if (dropItemList == null || dropItemList.Count <= 0)
        {
            return type;
        }
        int totalCount = 0;
        for (int i = 0; i < dropItemList.Count; i++)
        {
            totalCount += dropItemList[i].itemCount;
            if (_itemIndex < totalCount)
            {
                type = dropItemList[i].itemType;
                break;
            }
        }
        _itemIndex++;
        return type;
    }

    #endregion

    public void OutputTXT()
    {
        SaveLevelConfigToTXT();
    }

    /// <summary>
    /// SaveLevelConfigToTXT
    /// </summary>
    public void SaveLevelConfigToTXT()
    {
        // If the resource is missing, nothing is written. The target path is under
        // Application.dataPath, so the file is the project asset that Resources.Load reads, and
        // FileMode.Create replaces its contents.
        TextAsset _ta = (TextAsset)Resources.Load("Config/Level_Config");
        if (_ta != null)
        {
            LocalLevelData[] localLevelDatas = JsonReader.Deserialize<LocalLevelData[]>(_ta.text);
            localLevelDatas = GetLocalDataByID(localLevelDatas);
            string outStr = JsonWriter.Serialize(localLevelDatas);
            FileStream fs = new FileStream(Application.dataPath + "/Resources/Config/Level_Config.txt", FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(outStr);
            sw.Close();
            fs.Close();
        }
    }

    /// <summary>
    /// Edits the first entry whose id matches, in place, and returns the same array; later entries
    /// with the same id are left untouched.
    /// </summary>
    LocalLevelData[] GetLocalDataByID(LocalLevelData[] _dataArray)
    {
        for (int i = 0; i < _dataArray.Length; i++)
        {
            if (sceneID == _dataArray[i].id)
            {
                _dataArray[i].levelType = (int)levelType;
                _dataArray[i].countType = (int)countType;
                _dataArray[i].enemyType = (int)choseEnemy;
                _dataArray[i].enemyBlood = enemyBlood;
                _dataArray[i].hamsterBlood = hamsterBlood;
                // Stores a reference to this component's list, so the saved entry and the
                // component share one list object.
                _dataArray[i].evilnessAttackList = evilnessAttackList;
                _dataArray[i].tileElementCount = tileElementCount;
                _dataArray[i].refreshTiles = refreshTiles ? 1 : 0;
                // Drop items use ':' and ',' here, unlike the '/' and ';' of ItemListToString.
                // That second format is kept for Collect targets inside levelTarget, so they don't
                // clash with the ',' between conditions.
                _dataArray[i].dropItemList = ItemToString(dropItemList);
                _dataArray[i].levelTarget = ConditionToString(winConditions);
                _dataArray[i].starStage = StarToString(oneStar, twoStar, threeStar);
                return _dataArray;
            }
        }
        return _dataArray;
    }


    /// <summary>
    /// Each condition is written as "code:value", with Moves 1, Score 2, Collect 3, DestroyIce 4
    /// and Timed 5; the last ',' is cut. For example, Moves 20 and Score 5000 give "1:20,2:5000",
    /// and Collect [(3,2)] gives "3:3/2". Any other condition type is left out.
    /// </summary>
    string ConditionToString(List<WinConditionData> _winCondition)
    {
        string conditionstr = string.Empty;
        if (_winCondition == null || _winCondition.Count < 0)
        {
            return conditionstr;
        }
        for (int i = 0; i < _winCondition.Count; i++)
        {
            if (_winCondition[i].conditionType == ConditionEnum.Score)
            {
                conditionstr += 2 + ":" + _winCondition[i].scores + ",";
            }
            else if(_winCondition[i].conditionType == ConditionEnum.Moves)
            {
                conditionstr += 1 + ":" + _winCondition[i].moves + ",";
            }
            else if(_winCondition[i].conditionType == ConditionEnum.Timed)
            {
                conditionstr += 5 + ":" + _winCondition[i].timeRemain + ",";
            }
            else if(_winCondition[i].conditionType == ConditionEnum.Collect)
            {
                string itemCollect = ItemListToString(_winCondition[i].itemList);
                conditionstr += 3 + ":" + itemCollect + ",";
            }
            else if(_winCondition[i].conditionType == ConditionEnum.DestroyIce)
            {
                conditionstr += 4 + ":" + _winCondition[i].iceDestroiedCount + ",";
            }
        }
        if (conditionstr.Length > 0)
        {
            conditionstr = conditionstr.Substring(0, conditionstr.Length - 1);
        }
        return conditionstr;
    }
    /// <summary>
    /// For [(3,2),(5,1)] this gives "3:2,5:1"; a null or empty list gives "".
    /// </summary>
    string ItemToString(List<ItemCollectModel> _list)
    {
        string itemStr = string.Empty;
        if (_list == null || _list.Count < 0)
        {
            return itemStr;
        }
        for (int i = 0; i < _list.Count; i++)
        {
            itemStr += (int)_list[i].itemType + ":";
            itemStr += _list[i].itemCount + ",";
        }
        if (itemStr.Length > 0)
        {
            itemStr = itemStr.Substring(0, itemStr.Length - 1);
        }
        return itemStr;
    }

    /// <summary>
    /// Always three pairs, e.g. 1000, 2000 and 3000 give "1:1000,2:2000,3:3000".
    /// </summary>
    string StarToString(int oneSt, int twoSt, int threeSt)
    {
        string starStr = string.Empty; ;
        starStr += 1 + ":" + oneSt + ",";
        starStr += 2 + ":" + twoSt + ",";
        starStr += 3 + ":" + threeSt + ",";

        if (starStr.Length > 0)
        {
            starStr = starStr.Substring(0, starStr.Length - 1);
        }
        return starStr;
    }

}
