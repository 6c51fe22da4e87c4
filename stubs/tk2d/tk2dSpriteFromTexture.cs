// Stand-in for 2D Toolkit's tk2dSpriteFromTexture: UpdateMe shows its texture on the object's sprite, as a sprite named after the texture.
using UnityEngine;

public class tk2dSpriteFromTexture : MonoBehaviour
{
    public Texture texture;

    public void UpdateMe()
    {
        if (texture == null) return;
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite == null) sprite = gameObject.AddComponent<tk2dSprite>();
        sprite.SetSprite(texture.name);
    }
}
