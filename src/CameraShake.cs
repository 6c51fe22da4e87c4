using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public int shakeCount;
    public float amplitude;
    public void Shake() => throw new System.NotImplementedException();
}
