/*
 * Collects the UISprites under _starParent in Awake. UpdateStars hides all of them, then shows the
 * first count in child order; for example, with five sprites a count of 2 shows two and 9 shows
 * all five.
 */
using UnityEngine;

public class StarComponent : GameBaseComponent {
    public Transform _starParent;
    UISprite[] _starsTextures;
    protected override void Awake()
    {
        base.Awake();
        if (_starParent != null)
        {
            if (_starsTextures == null || _starsTextures.Length == 0)
            {
                _starsTextures = _starParent.GetComponentsInChildren<UISprite>();
            }
        }
        UpdateStars(0);
    }
    public void UpdateStars(int count)
    {
        if (_starsTextures == null)
        {
            return;
        }
        for (int i = 0; i < _starsTextures.Length; i++)
        {
            _starsTextures[i].enabled = false;
        }
        if (count <= 0)
        {
            return;
        }
        count = Mathf.Min(count, _starsTextures.Length); 
        for (int i = 0; i < count; i++)
        {
            _starsTextures[i].enabled = true;
        }
    }
    
}
