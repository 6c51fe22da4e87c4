/*
 * A table of score and attack values for matches, special-tile combinations, blockers and items,
 * with three lookups that map an enum to the matching field. Each lookup returns 0 for a type it
 * has no case for, and for None it logs an error before returning 0. Several blocker types share
 * one field. The attack lookup returns the heart value through the same call as the item damage
 * values.
 */
using UnityEngine;

/// <summary>
/// 得分模型
/// </summary>
public class ScoreData {
    /// <summary>
    /// None of the match and combination fields, nor destroySpecial through destroySuper below, is
    /// read by the three lookups in this class.
    /// </summary>
    public int matchNormal;//匹配
    public int matchSpecial;//匹配特殊
    public int matchT;//匹配T
    public int matchFive;//匹配5
    public int matchSuper;//匹配超级
    public int destroyTwoSpecial;//使用两个道具合成

    public int destroySpecialAndT;//使用直线道具和T道具合成
    public int destroyTwoT;//使用两个T道具合成

    public int destroyTAndFive;//使用T道具和5道具合成
    public int destroyTwoFive;//使用两个5道具合成

    public int destroySpecialAndFive;//使用直线道具和5道具合成



    public int destroySpecial;
    public int destroyT;
    public int destroyFive;
    public int destroySuper;

    /// <summary>
    /// Among the blocker scores, destroyLeftMoveTile is not mapped by GetDestroyScoreByBlockerType,
    /// while destroyIce and destroyStone each serve more than one blocker type.
    /// </summary>
    public int destroyLeftMoveTile;//消除蝴蝶的得分
    public int destroyQuickSand;//消除流沙的得分
    public int destroyColorStar;//消除彩色星的得分
    public int destroyIce;
    public int destroyStone;
    public int destroyCage;//消除笼子的得分
    public int destroySpiderWeb;//消除蜘蛛网的得分
    public int destroyApple;
    public int destroyCarrot; 
    public int destroyHeart;
    public int destroySlingShot;
    public int destroyCake;
    public int destroyMeteor;
    public int destroyLighting;
    public int destroyBowlingBall;
    public int destroyFryingPan;

    /// <summary>
    /// Attack values are floats, unlike the int destroy scores. An item type with no attack field,
    /// such as Apple or Carrot, yields 0 from GetAttackScoreByItemType.
    /// </summary>
    public float heartResume;
    public float slingShotAttack;
    public float cakeAttack;
    public float meteorAttack;
    public float lightingAttack;
    public float bowlingBallAttack;
    public float fryingPanAttack;

    /// <summary>
    /// Neither default attack value is returned by any lookup in this class.
    /// </summary>
    public float defaultEvilnessAttack;//敌人的默认攻击
    public float defaultDogAttack;

    /// <summary>
    /// 通过块百类型，获取消除的分数
    /// </summary>
    /// <param name="_enum"></param>
    /// <returns></returns>
    public int GetDestroyScoreByBlockerType(BlockerTypeEnum _enum) {
        // HeavyIce returns destroyIce, and CrackedStone, Stone and SpecialStone all return
        // destroyStone. Changing one of those fields therefore changes the score of every type
        // mapped to it.
        int score = 0;
        switch (_enum) {
            case BlockerTypeEnum.Ice:
                score = destroyIce;
                break;
            case BlockerTypeEnum.HeavyIce:
                score = destroyIce;
                break;
            case BlockerTypeEnum.CrackedStone:
                score = destroyStone;
                break;
            case BlockerTypeEnum.Stone:
                score = destroyStone;
                break;
            case BlockerTypeEnum.QuickSand:
                score = destroyQuickSand;
                break;
            case BlockerTypeEnum.ColorStar:
                score = destroyColorStar;
                break;
            case BlockerTypeEnum.SpecialStone:
                score = destroyStone;
                break;
            case BlockerTypeEnum.Cage:
                score = destroyCage;
                break;
            case BlockerTypeEnum.SpiderWeb:
                score = destroySpiderWeb;
                break;
            // None logs an error but still returns 0, the same result as an unmapped type.
            case BlockerTypeEnum.None:
                Debug.LogError("No Blocker Type");
                break;
            default:
                break;
        }
        return score;
    }

    /// <summary>
    /// 通过物品类型，获取消除的分数
    /// </summary>
    /// <param name="_enum"></param>
    /// <returns></returns>
    public int GetDestroyScoreByItemType(ItemTypeEnum _enum) {
        // Each listed item type maps to its own destroy field. Ice, Stone or any other unlisted
        // item type falls through to default and scores 0.
        int score = 0;
        switch (_enum) {
            case ItemTypeEnum.Apple:
                score = destroyApple;
                break;
            case ItemTypeEnum.Carrot:
                score = destroyCarrot;
                break;
            case ItemTypeEnum.Heart:
                score = destroyHeart;
                break;
            case ItemTypeEnum.SlingShot:
                score = destroySlingShot;
                break;
            case ItemTypeEnum.Cake:
                score = destroyCake;
                break;
            case ItemTypeEnum.Meteor:
                score = destroyMeteor;
                break;
            case ItemTypeEnum.Lighting:
                score = destroyLighting;
                break;
            case ItemTypeEnum.BowlingBall:
                score = destroyBowlingBall;
                break;
            case ItemTypeEnum.FryingPan:
                score = destroyFryingPan;
                break;
            case ItemTypeEnum.None:
                Debug.LogError("No Type");
                break;
            default:
                break;
        }
        return score;
    }

    /// <summary>
    /// 获取道具对敌人造成的伤害值
    /// </summary>
    /// <param name="_enum"></param>
    /// <returns></returns>
    public float GetAttackScoreByItemType(ItemTypeEnum _enum) {
        float score = 0;
        switch (_enum) {
            // For Heart the returned value is heartResume, so callers get it through the same
            // method as the damage values.
            case ItemTypeEnum.Heart:
                score = heartResume;
                break;
            case ItemTypeEnum.SlingShot:
                score = slingShotAttack;
                break;
            case ItemTypeEnum.Cake:
                score = cakeAttack;
                break;
            case ItemTypeEnum.Meteor:
                score = meteorAttack;
                break;
            case ItemTypeEnum.Lighting:
                score = lightingAttack;
                break;
            case ItemTypeEnum.BowlingBall:
                score = bowlingBallAttack;
                break;
            case ItemTypeEnum.FryingPan:
                score = fryingPanAttack;
                break;
            case ItemTypeEnum.None:
                Debug.LogError("No Type");
                break;
            default:
                break;
        }
        return score;
    }
}
