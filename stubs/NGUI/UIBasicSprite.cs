// Stand-in for NGUI's UIBasicSprite: adds the fill amount of filled sprites; nothing is drawn.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
