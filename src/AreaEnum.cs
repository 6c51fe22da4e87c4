using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum AreaEnum
{
    MountainArea,
    None,
    OceanArea,
    SwampArea,
    VillageArea,
    VolcanoArea,
}
