// Stand-in for 2D Toolkit's tk2dSpriteDefinition: a sprite's name and its bounds, 1 x 1 unit for every sprite.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;

    public Bounds GetUntrimmedBounds()
    {
        return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 0f));
    }
}
