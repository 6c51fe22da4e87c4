using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ResolutionEnum
{
    _1080x1920,
    _1200x1920,
    _1536x2048,
    _1600x2560,
    _320x480,
    _480x640,
    _480x800,
    _480x854,
    _540x960,
    _600x1024,
    _640x1136,
    _640x960,
    _720x1280,
    _768x1024,
    _800x1280,
    None,
}
