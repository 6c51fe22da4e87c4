/*
 * Builds one level's runtime configuration from a raw LocalLevelData row. Copy derives the
 * neighbouring level IDs, the display name and the path progress from the numeric ID and
 * TileGameManager.Instance.levelCount. It also converts the int codes to enums and parses three
 * colon-and-comma strings through the private Switch helpers. GetValueByConditionEnum then reads
 * the parsed level targets back as integers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 临时游戏数据，不需要本地和服务器做实时存储
/// </summary>
[Serializable]
public class LevelInfoData {
    public string id = string.Empty;//关卡ID
    public LevelEnum levelType = LevelEnum.None;//关卡类型
    public CountEnum countType = CountEnum.None;//行动步数类型
    public EnemyEnum enemyType = EnemyEnum.None;//敌人类型
    public float enemyBlood = 0;//敌人血量
    public float hamsterBlood = 0;//宠物血量
    public int tileElementCount = 0;//图形种类数量
    public float pathPercent = 0;//通关路线进度百分比
    public List<int> evilnessAttackList = new List<int>();//敌人攻击方式
    public bool refreshTiles = true;//是否刷新掉落物
    public List<ItemCollectModel> dropItemList = new List<ItemCollectModel>();//游戏中刷新的物品
    public string nextId = string.Empty;//下个关卡ID
    public string preId = string.Empty;//上个关卡ID
    public string levelName = string.Empty;//关卡命名
    public List<int> pushItems = new List<int>(); //每次推出的物品
    public Dictionary<ConditionEnum, string> levelTarget = new Dictionary<ConditionEnum, string>();//关卡目标
    public List<StarStageModel> starStage = new List<StarStageModel>();//星星阶段

    /// <summary>
    /// 加载数据表中的内容到本地数据模型中
    /// </summary>
    /// <param name="_data"></param>
    public void Copy(LocalLevelData _data) {
        // The ID must parse as an integer, or int.Parse throws before any field is set. The
        // neighbour IDs are rebuilt as strings zero-padded to three digits.
        int id = int.Parse(_data.id);
        if (id < TileGameManager.Instance.levelCount) {
            // Padding is chosen from id + 1: id 8 gives "009", id 9 gives "010" and id 99 gives
            // "100". At or past levelCount the level has no next ID.
            if (id >= 99) {
                nextId = string.Empty + (id + 1);
            } else if (id >= 9) {
                nextId = "0" + (id + 1);
            } else if (id >= 0) {
                nextId = "00" + (id + 1);
            }
        } else {
            nextId = string.Empty;
        }
        // Padding is chosen from id - 1: id 10 gives "009", id 11 gives "010" and id 101 gives
        // "100". IDs 0 and 1 get an empty preId, and above 1000 no branch runs, so preId keeps its
        // previous value.
        if (id > 1) {
            if (id <= 10) {
                preId = "00" + (id - 1);
            } else if (id <= 100) {
                preId = "0" + (id - 1);
            } else if (id <= 1000) {
                preId = string.Empty + (id - 1);
            }
        } else {
            preId = string.Empty;
        }
        levelName = "Lv-" + _data.id;

        // Gives the fraction of the level count that this ID represents: ID 5 with 50 levels gives
        // 0.1, and an ID equal to levelCount gives 1.
        pathPercent = int.Parse(_data.id) * (1f / TileGameManager.Instance.levelCount);
        // Both lists are assigned by reference, so this object and the source row share the same
        // list instances.
        pushItems = _data.pushItems;
        evilnessAttackList = _data.evilnessAttackList;
        levelType = (LevelEnum)_data.levelType;
        countType = (CountEnum)_data.countType;
        enemyType = (EnemyEnum)_data.enemyType;
        enemyBlood = _data.enemyBlood;
        hamsterBlood = _data.hamsterBlood;
        tileElementCount = _data.tileElementCount;
        // Only the value 1 turns tile refreshing on; any other int turns it off.
        refreshTiles = _data.refreshTiles == 1 ? true : false;
        dropItemList = SwitchObjectToItemList(_data.dropItemList);
        levelTarget = SwitchObjectToDic(_data.levelTarget);
        starStage = SwitchObjectToStageList(_data.starStage);
    }

    /// <summary>
    /// 匹配关卡目标字典
    /// </summary>
    /// <param name="_str"></param>
    /// <returns></returns>
    private Dictionary<ConditionEnum, string> SwitchObjectToDic(string _str) {
        Dictionary<ConditionEnum, string> dic = new Dictionary<ConditionEnum, string>();
        if(_str == string.Empty) {
            return dic;
        }
        // Expects "key:value" pairs separated by commas: "1:30,2:5" maps condition 1 to "30" and
        // condition 2 to "5". A repeated key keeps its last value, and a pair without a colon
        // throws.
        string[] strs = _str.Split(',');
        for (int i = 0; i < strs.Length; i++) {
            string[] insStrs = strs[i].Split(':');
            int index = int.Parse(insStrs[0]);
            ConditionEnum key = (ConditionEnum)index;
            dic[key] = insStrs[1];
        }
        return dic;
    }

    /// <summary>
    /// 解析物品列表
    /// </summary>
    private List<ItemCollectModel> SwitchObjectToItemList(string _str) {
        List<ItemCollectModel> _itemList = new List<ItemCollectModel>();
        if(_str == string.Empty) {
            return _itemList;
        }
        // Uses the same pair format as the target string. Each pair becomes a new item, and
        // duplicate types stay as separate entries rather than being summed.
        string[] itemStrs = _str.Split(',');
        for(int i = 0; i < itemStrs.Length; i++) {
            ItemCollectModel item = new ItemCollectModel();
            string[] insStrs = itemStrs[i].Split(':');
            int index = int.Parse(insStrs[0]);
            item.itemType = (ItemTypeEnum)index;
            item.itemCount = int.Parse(insStrs[1]);
            _itemList.Add(item);
        }
        return _itemList;
    }

    /// <summary>
    /// 解析星级列表
    /// </summary>
    /// <param name="_str"></param>
    /// <returns></returns>
    private List<StarStageModel> SwitchObjectToStageList(string _str) {
        List<StarStageModel> stage = new List<StarStageModel>();
        if(_str == string.Empty) {
            return stage;
        }
        string[] stageStrs = _str.Split(',');
        for(int i = 0; i < stageStrs.Length; i++) {
            StarStageModel item = new StarStageModel();
            string[] insStrs = stageStrs[i].Split(':');
            int index = int.Parse(insStrs[0]);
            item.starType = (StarStageEnum)index;
            item.starScore = int.Parse(insStrs[1]);
            stage.Add(item);
        }
        return stage;
    }

    public int GetValueByConditionEnum(ConditionEnum _enum) {
        // Collect and a null dictionary both give 0. Otherwise the stored target is parsed as an
        // int, and a condition with no entry also gives 0.
        if(_enum == ConditionEnum.Collect || levelTarget == null) {
            return 0;
        }
        int result = 0;
        foreach (KeyValuePair<ConditionEnum, string> kv_pair in levelTarget) {
            if (kv_pair.Key == _enum) {
                   result = int.Parse(kv_pair.Value);
            }
        }
        return result;
    }
}
