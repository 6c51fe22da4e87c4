// Stand-in for NGUI's UITexture: holds the texture shown; nothing is drawn.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
}
