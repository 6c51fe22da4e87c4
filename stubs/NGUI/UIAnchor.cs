// Stand-in for NGUI's UIAnchor: holds the camera and pixel offset the screen side is measured with; nothing is moved.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
    public Vector2 pixelOffset;
}
