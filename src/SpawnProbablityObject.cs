using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnProbablityObject
{
    public TileElementEnum element;
    public float probablity;
}
