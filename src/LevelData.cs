/*
 * Holds a player's level progress: three level ID strings, five area progress counters, a play
 * count and a rate pop-up counter. It also carries a list of level configurations and a list of
 * per-level player records. Every property setter first stores the value in its backing field.
 * Then, only when ConnectionManager.Instance exists, the setter hands the value to EasySaveManager
 * with the account, the PlayerInfo file name and a key of its own. The two lists are plain fields,
 * so changing them makes no such call. PlayerLevelData is the element type of playerLevelDataList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 玩家关卡数据
/// </summary>
[Serializable]
public class LevelData  {

    /// <summary>
    /// Writing these backing fields directly skips the EasySaveManager call that the matching
    /// setter makes, so the in-memory value and the value last passed on can differ; assign through
    /// the properties instead.
    /// </summary>
    private string _curPlayID = string.Empty;//正在游戏的关卡ID
    private string _oldPassedID = string.Empty;//曾经通过的最高ID
    private string _newID = string.Empty;//未开放关卡中最低的
    private int _areaOne = 0;//当前区域一的进度
    private int _areaTwo = 0;//当前区域二的进度
    private int _areaThree = 0;//当前区域三的进度
    private int _areaFour = 0;//当前区域四的进度
    private int _areaFive = 0;//当前区域五的进度
    private int _gamePlayTimes = 0;
    private int _ratePopUpUsed = 0;

    /// <summary>
    /// Both lists start empty rather than null, so callers can iterate over them or add to them
    /// without a null check.
    /// </summary>
    public List<LevelInfoData> levelInfoDataList = new List<LevelInfoData>();
    public List<PlayerLevelData> playerLevelDataList = new List<PlayerLevelData>();
    
    /// <summary>
    /// With no ConnectionManager.Instance the setter still updates the field and skips only the
    /// EasySaveManager call, with no error raised and no retry.
    /// </summary>
    public string curPlayID { 
        get { return _curPlayID; } 
        set { _curPlayID = value; 
            if (ConnectionManager.Instance != null) {
                EasySaveManager.SaveString(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "CurPlayID");
            }
        } 
    }
    public string oldPassedID { 
        get { return _oldPassedID; } 
        set { _oldPassedID = value; 
            if(ConnectionManager.Instance != null)
            {
                EasySaveManager.SaveString(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "OldPassedID");
            }
        } 
    }
    public string newID { 
        get { return _newID; } 
        set { _newID = value; 
            if(ConnectionManager.Instance != null)
            {
                EasySaveManager.SaveString(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "NewID");
            }
        } 
    }
    /// <summary>
    /// The five area setters follow the same pattern, using the keys AreaOne to AreaFive, and each
    /// passes its value on as an int.
    /// </summary>
    public int areaOne {
        get { return _areaOne; }
        set { _areaOne = value;
            if (ConnectionManager.Instance != null) {
                EasySaveManager.SaveInt(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "AreaOne");
            }
        }
    }
    public int areaTwo {
        get { return _areaTwo; }
        set {
            _areaTwo = value;
            if (ConnectionManager.Instance != null) {
                EasySaveManager.SaveInt(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "AreaTwo");
            }
        }
    }
    public int areaThree {
        get { return _areaThree; }
        set {
            _areaThree = value;
            if (ConnectionManager.Instance != null) {
                EasySaveManager.SaveInt(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "AreaThree");
            }
        }
    }
    public int areaFour {
        get { return _areaFour; }
        set {
            _areaFour = value;
            if (ConnectionManager.Instance != null) {
                EasySaveManager.SaveInt(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "AreaFour");
            }
        }
    }
    public int areaFive {
        get { return _areaFive; }
        set {
            _areaFive = value;
            if (ConnectionManager.Instance != null) {
                EasySaveManager.SaveInt(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "AreaFive");
            }
        }
    }

    public int gamePlayTimes
    {
        get { return _gamePlayTimes; }
        set
        {
            _gamePlayTimes = value;
            if (ConnectionManager.Instance != null)
            {
                EasySaveManager.SaveInt(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "GamePlayTimes");
            }
        }
    }


    /// <summary>
    /// The setter neither compares nor clamps, so any int, including a negative one, is stored and
    /// passed on exactly as given.
    /// </summary>
    public int ratePopUpUsed
    {
        get { return _ratePopUpUsed; }
        set
        {
            _ratePopUpUsed = value;
            if (ConnectionManager.Instance != null)
            {
                EasySaveManager.SaveInt(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "RatePopUpUsed");
            }
        }
    }
}

//玩家关卡数据
[Serializable]
public class PlayerLevelData {
    public string id = string.Empty;//关卡ID
    public int star;//星级
    public int highScore;//最高得分
    /// <summary>
    /// A new record starts locked, not visible and not passed, with star and highScore both at
    /// zero.
    /// </summary>
    public bool locked = true;//是否锁定
    public bool visiable;//是否可见
    public bool passed;//关卡是否通过
}
