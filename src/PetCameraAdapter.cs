/*
 * Sets the pet panel's tk2d camera zoom and the vertical pixel offset of its anchor from
 * per-resolution settings entered in the inspector. Awake turns the list into a dictionary keyed
 * by resolution. Start finds the current resolution, applies the matching entry, and uses the
 * 320x480 entry when nothing matches. The editor and desktop players use the camera's target
 * resolution, and other platforms use the real screen size.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class ResolutionObject
{
    public ResolutionEnum resolution;
    public CameraAdaptInfo adaptInfo;
}

[Serializable]
public class PetCameraAdapter : MonoBehaviour
{
    /// <summary>
    /// Filled in the inspector. It needs a _320x480 entry, because Start falls back to it and
    /// looking up a missing key throws.
    /// </summary>
    public List<ResolutionObject> resolutionObjects;
    private tk2dCamera _petPanelCam;
    private tk2dCameraAnchor _petCamAnchor;
    private Dictionary<ResolutionEnum, CameraAdaptInfo> resolutionDic;
    private ResolutionEnum resolutionKey;

    // Use this for initialization
    void Awake()
    {
        // The tk2dCamera must sit on the parent object, and the anchor on this object.
        _petPanelCam = transform.parent.GetComponent<tk2dCamera>();
        _petCamAnchor = GetComponent<tk2dCameraAnchor>();
        resolutionDic = new Dictionary<ResolutionEnum, CameraAdaptInfo>();
        foreach (ResolutionObject ro in resolutionObjects)
        {
            // Only the first entry for each resolution is kept; later duplicates are ignored.
            if (!resolutionDic.ContainsKey(ro.resolution))
            {
                resolutionDic.Add(ro.resolution, ro.adaptInfo);
            }
        }
    }
    void Start()
    {
        // This runs in Start, after Awake has built the dictionary, so the lookup sees every
        // configured entry.
        resolutionKey = GetResolutionKey();
        if (resolutionDic.ContainsKey(resolutionKey))
        {
            CameraAdaptInfo info = resolutionDic[resolutionKey];
            SetPetCamera(info);
        }
        else
        {
            // Fallback case. A 750x1334 screen gives None, and with no None entry configured, the
            // 320x480 settings are applied.
            CameraAdaptInfo info = resolutionDic[ResolutionEnum._320x480];
            SetPetCamera(info);
        }
    }
    private void SetPetCamera(CameraAdaptInfo info)
    {
        _petPanelCam.ZoomFactor = info.cameraFactor;
        // Only the Y offset is configured; X is always reset to 0.
        _petCamAnchor.AnchorOffsetPixels = new Vector2(0, info.cameraAnchorYOffset);
    }
    private Vector2 GetCurrentResolution()
    {
        Vector2 tmp = Vector2.zero;
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.OSXPlayer)
        {
            tmp = _petPanelCam.TargetResolution;
        }
        else if (Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            // The web player keeps the zero vector, which matches no known size, so the key
            // becomes None.
            Debug.Log("res not set!");
        }
        else
        {
            // Raw screen pixels are used here, so orientation matters: 480x320 does not match the
            // portrait entry 320x480.
            tmp = new Vector2(Screen.width, Screen.height);
        }
        return tmp;
    }
    /// <summary>
    /// Width and height must match exactly, in portrait order; any other size gives None.
    /// </summary>
    private ResolutionEnum GetResolutionKey()
    {
        Vector2 tmp = GetCurrentResolution();

        ResolutionEnum key = ResolutionEnum.None;
        if (tmp.x == 320 && tmp.y == 480)
        {
            key = ResolutionEnum._320x480;
        }
        else if (tmp.x == 480 && tmp.y == 800)
        {
            key = ResolutionEnum._480x800;
        }
        else if (tmp.x == 480 && tmp.y == 854)
        {
            key = ResolutionEnum._480x854;
        }
        else if (tmp.x == 480 && tmp.y == 640)
        {
            key = ResolutionEnum._480x640;
        }
        else if (tmp.x == 540 && tmp.y == 960)
        {
            key = ResolutionEnum._540x960;
        }
        else if (tmp.x == 600 && tmp.y == 1024)
        {
            key = ResolutionEnum._600x1024;
        }
        else if (tmp.x == 640 && tmp.y == 960)
        {
            key = ResolutionEnum._640x960;
        }
        else if (tmp.x == 640 && tmp.y == 1136)
        {
            key = ResolutionEnum._640x1136;
        }
        else if (tmp.x == 720 && tmp.y == 1280)
        {
            key = ResolutionEnum._720x1280;
        }
        else if (tmp.x == 768 && tmp.y == 1024)
        {
            key = ResolutionEnum._768x1024;
        }
        else if (tmp.x == 800 && tmp.y == 1280)
        {
            key = ResolutionEnum._800x1280;
        }
        else if (tmp.x == 1080 && tmp.y == 1920)
        {
            key = ResolutionEnum._1080x1920;
        }
        else if (tmp.x == 1200 && tmp.y == 1920)
        {
            key = ResolutionEnum._1200x1920;
        }
        else if (tmp.x == 1536 && tmp.y == 2048)
        {
            key = ResolutionEnum._1536x2048;
        }
        else if (tmp.x == 1600 && tmp.y == 2560)
        {
            key = ResolutionEnum._1600x2560;
        }
        return key;
    }
}
