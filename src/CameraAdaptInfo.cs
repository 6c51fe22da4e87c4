using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraAdaptInfo
{
    public float cameraFactor;
    public float cameraAnchorYOffset;
}
