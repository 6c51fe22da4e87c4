// Stand-in for NGUI's UIPanel: holds the panel's depth and alpha (clamped to 0..1); nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
    float mAlpha = 1f;

    public int depth { get; set; }

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
