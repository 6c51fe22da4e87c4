// The end-of-level panels' prefabs: the children the win screen finds by name (the three firework spawn points, the
// star row of its WinStarComponent), its NGUI buttons with the colliders that take their touches and its
// new-high-score badge; and the row of three stars that level info shows a level's stars with. Every other field of
// the win, lose and continue panels is a placeholder.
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
            StarRow(Child("StarParent", win._starComponent.gameObject));
            win._nextButton = Child("_nextButton", go).AddComponent<BoxCollider>().transform;
            win._retryButton = Child("_retryButton", go).AddComponent<BoxCollider>().transform;
            win._closeButton = Child("_closeButton", go).AddComponent<BoxCollider>().transform;
            win._newHighScoreGroup = Child("_newHighScoreGroup", go).transform;
            Child("NewHighScore", win._newHighScoreGroup.gameObject).AddComponent<UISprite>();
        };
        // Level info (a map dialog) gets the star row added to whatever its own builder gives it.
        PanelPrefabs.TryGetValue(UIPanelEnum.LevelInfoPanel, out System.Action<GameObject> info);
        PanelPrefabs[UIPanelEnum.LevelInfoPanel] = go =>
        {
            if (info != null) info(go);
            LevelInfoPanel panel = go.GetComponent<LevelInfoPanel>();
            if (panel._starComponent != null) return;
            panel._starComponent = Child("_starComponent", go).AddComponent<StarComponent>();
            panel._starComponent._starParent = StarRow(Child("StarParent", panel._starComponent.gameObject)).transform;
        };
    }

    /// <summary>Three star sprites left to right.</summary>
    static GameObject StarRow(GameObject row)
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject star = Child("Star" + i, row);
            star.transform.localPosition = new Vector3(-100f + 100f * i, 0f, 0f);
            star.AddComponent<UISprite>();
        }
        return row;
    }
}
