// Stand-in for 2D Toolkit's tk2dBaseSprite: holds the sprite shown (by name), its colour and scale; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

    tk2dSpriteDefinition mSprite = new tk2dSpriteDefinition { name = "" };

    public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    public Vector3 scale { get; set; } = new Vector3(1f, 1f, 1f);

    // There is no sprite collection here, so every name is taken as a sprite of the fixed size.
    public bool SetSprite(string spriteName)
    {
        mSprite = new tk2dSpriteDefinition { name = spriteName };
        return true;
    }

    public tk2dSpriteDefinition GetCurrentSpriteDef()
    {
        return mSprite;
    }
}
