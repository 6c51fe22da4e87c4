/*
 * At Awake, logs the screen size and forces this object's tk2d camera to render at the actual
 * screen resolution, in the editor as well.
 */
using UnityEngine;

public class TileUIAdapter:MonoBehaviour
{
    private const float baseResolutionWidth = 640f;
    private const float baseResolutionHeight = 960f;
    private const float tileCameraBaseZoomFactor = 1.06f;

    private tk2dCamera tileCamera;


    void Awake()
    {
        Debug.Log("width: " + Screen.width + " height: " + Screen.height);
        tileCamera = GetComponent<tk2dCamera>();
        tileCamera.forceResolutionInEditor = true;
        tileCamera.forceResolution = new Vector2(Screen.width, Screen.height);

    }
}
