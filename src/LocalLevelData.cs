/*
 * Raw level row that keeps enums as ints, refreshTiles as an int flag, and drop items, targets and
 * star stages as delimited strings, which LevelInfoData.Copy converts.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalLevelData {
    public string id = string.Empty;
    public int levelType = 0;
    public int countType = 0;
    public int enemyType = 0;
    public float enemyBlood = 0;
    public float hamsterBlood = 0;
    public int tileElementCount = 0;
    public float pathPercent = 0;
    public List<int> evilnessAttackList = new List<int>();
    public int refreshTiles = 1;
    public string dropItemList = string.Empty;
    public List<int> pushItems = new List<int>();
    public string levelTarget = string.Empty;
    public string starStage = string.Empty;
}
