/*
 * Holds a level's win targets, namely moves, score, ice, stone, time and items to collect. The
 * Test methods compare progress counts against those targets and set public flags. The Judge
 * methods only ever switch the achievement flags to true, while HasMoves and HasTimes are
 * recomputed on every check. ResetMe returns all targets and flags to their starting values for
 * reuse. ScoreSimple and GetItemCount read only the targets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 游戏胜利条件
/// </summary>
[Serializable]
public class WinConditionData {
    public ConditionEnum conditionType = ConditionEnum.None;
    public int moves = 0;//剩余步数
    private bool _hasMoves = true;
    public int scores = 0;//步数%得%分
    public int iceDestroiedCount = 0;//冰块的个数
    public int stoneDestroiedCount = 0;//石头的个数
    public int timeRemain = 0;//剩余时间
    public List<ItemCollectModel> itemList = new List<ItemCollectModel>();//收集物数量
    private bool _isScoreSimple = false;

    //简单检测所有的条件是否达到
    public void TestResult(WinConditionData condition) {
        // The argument carries the current counts, not targets: its moves and scores are compared
        // with this object's moves and scores.
        JudgeMoves(condition.moves);
        JudgeScore(condition.scores);
    }

    public void TestTimeResult(int count) {
        JudgeTimes(count);
    }

    public void TestCollectResult(List<ItemCollectModel> collectList) {
        // A null or empty progress list skips the check entirely, leaving IsAchieveItem unchanged.
        if (collectList != null && collectList.Count > 0) {
            JudgeItem(collectList);
        }
    }

    public void TestIceResult(int count) {
        JudgeIceDestroied(count);
    }

    public void TestStoneResult(int count) {
        JudgeStoneDestroied(count);
    }

    public bool IsScoreSimple {
        get {
            return _isScoreSimple;
        }
        set { _isScoreSimple = value; }
    }

    //判断分数的完成形式
    public bool ScoreSimple() {
        // Returns true only when there is no ice or stone target and the item targets sum to 0; a
        // single Apple target of 3, for example, makes it false.
        bool result = true;
        if(iceDestroiedCount > 0) {
            result = false;
            return result;
        }
        if(stoneDestroiedCount > 0) {
            result = false;
            return result;
        }
        int count = 0;
        foreach(ItemCollectModel item in itemList){
            count += item.itemCount;
        }
        if(count > 0) {
            result = false;
            return result;
        }
        return result;
    }

    private bool _isAchieveScore = false;
    public bool IsAchieveScore {
        get { return _isAchieveScore; }
        set { _isAchieveScore = value; }
    }
    private void JudgeScore(int score) {
        // This flag latches: a score at or above the target sets it, and a lower score later does
        // not clear it.
        if(score >= scores) {
            IsAchieveScore = true;
        }
    }

    public bool HasMoves {
        get { return _hasMoves; }
        set { _hasMoves = value; }
    }
    private void JudgeMoves(int move) {
        // With a target of 20, 19 used moves leave HasMoves true and 20 sets it false. Unlike the
        // score flag, this one can return to true.
        if(move < moves) {
            HasMoves = true;
        } else {
            HasMoves = false;
        }
    }

    public int GetItemCount() {
        int count = 0;
        if(itemList == null || itemList.Count <= 0) {
            return count;
        }
        foreach (ItemCollectModel item in itemList) {
            count += item.itemCount;
        }
        return count;
    }
    private bool _isAchieveItem = false;
    public bool IsAchieveItem {
        get { return _isAchieveItem; }
        set { _isAchieveItem = value; }
    }
    private void JudgeItem(List<ItemCollectModel> collectList) {
        if (itemList == null || itemList.Count <= 0) {
            IsAchieveItem = true;
            return;
        }
        // Stops at the first unmet target without setting the flag to false, so the flag is set
        // only once every target is met.
        foreach(ItemCollectModel item in itemList) {
            if(!TestItem(item,collectList)) {
                return;
            }
        }
        IsAchieveItem = true;
    }

    private bool TestItem(ItemCollectModel item,List<ItemCollectModel> collectList) {
        bool result = false;
        foreach (ItemCollectModel model in collectList) {
            // Ice and Stone targets count as met as soon as the progress list has any entry. Other
            // targets need a progress entry of the same type with at least the target count; a
            // target of Apple 5 is met by Apple 6.
            if(item.itemType == ItemTypeEnum.Ice || item.itemType == ItemTypeEnum.Stone)
            {
                result = true;
            }
            else if (item.itemType == model.itemType && item.itemCount <= model.itemCount) {
                result = true;
            }
        }
        return result;
    }

    private bool _isAchieveIceDestroied = false;
    public bool IsAchieveIceDestroied {
        get {
            // The getter itself sets the flag when there is no ice target, so reading this
            // property can change state.
            if (iceDestroiedCount == 0) {
                _isAchieveIceDestroied = true;
            }
            return _isAchieveIceDestroied;
        }
        set { _isAchieveIceDestroied = value; }
    }
    private void JudgeIceDestroied(int IceDestroied) {
        if (IceDestroied >= iceDestroiedCount) {
            IsAchieveIceDestroied = true;
        }
    }

    private bool _isAchieveStoneDestroied = false;
    public bool IsAchieveStoneDestroied {
        get {
            if(stoneDestroiedCount == 0) {
                _isAchieveStoneDestroied = true;
            }
            return _isAchieveStoneDestroied;
        }
        set { _isAchieveStoneDestroied = value; }
    }
    private void JudgeStoneDestroied(int StoneDestroied) {
        if(StoneDestroied >= stoneDestroiedCount) {
            IsAchieveStoneDestroied = true;
        }
    }

    private bool _hastIimes = true;
    public bool HasTimes {
        get { return _hastIimes; }
        set { _hastIimes = value; }
    }
    private void JudgeTimes(int times) {
        // Same rule as for moves: the flag stays true only while the count is below timeRemain.
        if(times < timeRemain) {
            HasTimes = true;
        } else {
            HasTimes = false;
        }
    }

    public void ResetMe() {
        conditionType = ConditionEnum.None;
        moves = 0;
        scores = 0;
        iceDestroiedCount = 0;
        stoneDestroiedCount = 0;
        timeRemain = 0;
        itemList.Clear();
        _isAchieveScore = false;
        _hasMoves = true;
        _hastIimes = true;
        _isAchieveItem = false;
        _isAchieveIceDestroied = false;
        _isAchieveStoneDestroied = false;
    }
}
