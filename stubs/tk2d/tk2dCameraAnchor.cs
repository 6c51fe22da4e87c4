// Stand-in for 2D Toolkit's tk2dCameraAnchor: holds the screen point and pixel offset it anchors to; nothing is moved.
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
    public tk2dBaseSprite.Anchor AnchorPoint { get; set; } = tk2dBaseSprite.Anchor.UpperLeft;
    public Vector2 AnchorOffsetPixels { get; set; }
}
