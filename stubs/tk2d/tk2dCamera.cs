// Stand-in for 2D Toolkit's tk2dCamera: holds the zoom and reports the resolution it targets (the screen's, or the forced one in the editor).
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public Vector2 forceResolution;
    public bool forceResolutionInEditor;

    public float ZoomFactor { get; set; } = 1f;

    public Vector2 TargetResolution
    {
        get
        {
            if (Application.isEditor && forceResolutionInEditor) return forceResolution;
            return new Vector2(Screen.width, Screen.height);
        }
    }
}
