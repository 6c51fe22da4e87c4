// The end-of-level panels' prefabs: the children the win screen finds by name (the three firework spawn points, the
// star row of its WinStarComponent), its NGUI buttons with the colliders that take their touches and its
// new-high-score badge. Every other field of the win, lose and continue panels is a placeholder.
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterEnding()
    {
        PanelPrefabs[UIPanelEnum.WinTipsPanel] = go =>
        {
            WinTipsPanel win = go.GetComponent<WinTipsPanel>();
            GameObject points = Child("FireworksSpawnPoint", go);
            for (int i = 0; i < 3; i++) Child("Fireworks" + i, points).transform.localPosition = new Vector3(-200f + 200f * i, 0f, 0f);
            win._starComponent = Child("_starComponent", go).AddComponent<WinStarComponent>();
            GameObject row = Child("StarParent", win._starComponent.gameObject);
            for (int i = 0; i < 3; i++)
            {
                GameObject star = Child("Star" + i, row);
                star.transform.localPosition = new Vector3(-100f + 100f * i, 0f, 0f);
                star.AddComponent<UISprite>();
            }
            win._nextButton = Child("_nextButton", go).AddComponent<BoxCollider>().transform;
            win._retryButton = Child("_retryButton", go).AddComponent<BoxCollider>().transform;
            win._closeButton = Child("_closeButton", go).AddComponent<BoxCollider>().transform;
            win._newHighScoreGroup = Child("_newHighScoreGroup", go).transform;
            Child("NewHighScore", win._newHighScoreGroup.gameObject).AddComponent<UISprite>();
        };
    }
}
