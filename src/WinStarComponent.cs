/*
 * Collects the UISprites under the child "StarParent" and sorts them left to right by world x.
 * UpdateStars plays a staggered sound and star effect at each of the first count sprites. It never
 * changes whether a sprite is enabled, so UpdateStars(0) in Awake has no effect.
 */
using UnityEngine;

public class WinStarComponent : GameBaseComponent {
    Transform _starParent;
    UISprite[] _starsTextures;
    protected override void Awake()
    {
        base.Awake();
        _starParent = _transform.FindChild("StarParent");
        if (_starsTextures == null || _starsTextures.Length == 0)
        {
            _starsTextures = _starParent.GetComponentsInChildren<UISprite>();
        }
        BubbleSort();
        UpdateStars(0);
    }

    /// <summary>
    /// Bubble sort by world x, so index 0 is the leftmost star whatever the order of the children.
    /// </summary>
    void BubbleSort()
    {
        for (int i = 0; i < _starsTextures.Length; i++)
        {
            for (int j = 0; j < _starsTextures.Length - 1 - i; j++)
            {
                    if (_starsTextures[j].transform.position.x > _starsTextures[j + 1].transform.position.x)
                    {
                        UISprite key = _starsTextures[j];
                        _starsTextures[j] = _starsTextures[j + 1];
                        _starsTextures[j + 1] = key;
                    }
            }
        }
    }
    public void UpdateStars(int count)
    {
        if (_starsTextures == null)
        {
            return;
        }
        if (count <= 0)
        {
            return;
        }
        count = Mathf.Min(count, _starsTextures.Length);
        for (int i = 0; i < count; i++)
        {
            // A copy taken inside each pass, so each delayed callback uses its own index; for
            // count 3, the callbacks fire at 0, 0.7 and 1.4 seconds and play "Star1" to "Star3".
            int j = i;
            ScheduledTaskManager.main
            .WaitFor((float)((float)j * 0.7f)).Then(() => 
            {
                SoundManager.PlaySFX(SoundManager.LoadFromGroup("Star"+(j+1)));
                EffectLibrary.GetInstance().ShowStar(_starsTextures[j].transform.position);
            });
        }
    }
}
