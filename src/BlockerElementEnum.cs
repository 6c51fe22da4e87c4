using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum BlockerElementEnum
{
    StartFire,
    StartFlower,
    StartMashroom,
    StartSun,
    StartTree,
    StartWater,
}
