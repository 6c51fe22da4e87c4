using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileStateData
{
    public TileBehaviour sourceTile;
    public TileBehaviour switchTile;
    public TileContainerBase targetContainer;
    public Vector3 targetPosition;
    public TileTypeEnum tileType;
    public ItemTypeEnum itemType;
    public int score;
    public GameObject obj;
    public tk2dTextMesh label;
    public Gesture gesture;
}
