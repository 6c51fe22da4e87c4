// The effect prefabs that EffectLibrary pools and plays without keeping them (its void play methods, which hang the
// effect under the camera): each carries UnspawnEffectSelf, which gives it back to its pool a while after each spawn.
// Placeholders: the colour-special glows, which a tile keeps and gives back itself; showStar, which is the win screen's
// earned star itself (WinStarComponent lights no sprite of its own) and stays; and the rest of an effect's art.
using UnityEngine;

public static partial class Scenes
{
    static readonly string[] SelfUnspawningEffects = { "putongxiaochu", "liexiaochu", "zongxiaochu", "txingxiaochu",
        "wulianxiao", "wulianxiaozidan", "bing", "shitou", "longzi", "liusha", "zhizhuwang", "baolingqiugongji",
        "dangaogongji", "pingdiguogongji", "shandianqiugongji", "liuxinggongji", "xuanyun", "jingmobang", "yingmobang",
        "duidiaomoshou", "chuizi01", "zhengjiawubu", "ef_confetti_01", "ef_confetti_02", "mofagongji" };

    static void RegisterEffects()
    {
        foreach (string name in SelfUnspawningEffects)
            Player.RegisterPrefab("Effect/Prefab/" + name, () => new GameObject(name, typeof(UnspawnEffectSelf)));
    }
}
