using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ConditionEnum
{
    Collect,
    DestroyIce,
    Moves,
    None,
    Score,
    Special,
    Timed,
}
