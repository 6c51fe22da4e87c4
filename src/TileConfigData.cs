using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileConfigData : MonoBehaviour
{
    public float tileSwapSpeed;
    public float tileSlideDelay;
    public float destroyPause;
    public float spawnPause;
    public float hintTime;
    public int rowCountMax;
    public float blockerIceLayer;
    public float blockerHeavyIceLayer;
    public float blockerCrackedStoneLayer;
    public float blockerStoneLayer;
    public float blockerRockLayer;
    public float blockerCageLayer;
    public float blockerChameleonLayer;
    public float blockerColorStarLayer;
    public float blockerQuickSandLayer;
    public float blockerSpiderWebLayer;
}
