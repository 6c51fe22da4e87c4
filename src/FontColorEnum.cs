using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum FontColorEnum
{
    Black,
    Blue,
    Brown,
    Green,
    LightBrown,
    Pink,
}
