using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum RateMeResultEnum
{
    DECLINED,
    NONE,
    RATED,
    REMIND,
}
