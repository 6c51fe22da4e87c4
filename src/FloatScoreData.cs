using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloatScoreData
{
    public float sizeFactor;
    public float floatSpeed;
    public float fadeInTime;
    public float displayTime;
    public float fadeOutTime;
    public string content;
    public TileBehaviour tile;
    public Vector3 position;
    public FloatScoreData Clone() => throw new System.NotImplementedException();
}
