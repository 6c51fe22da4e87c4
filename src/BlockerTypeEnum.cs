using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum BlockerTypeEnum
{
    Cage,
    ColorStar,
    CrackedStone,
    EvilEye,
    HeavyIce,
    Ice,
    None,
    QuickSand,
    SpecialStone,
    SpiderWeb,
    Stone,
}
