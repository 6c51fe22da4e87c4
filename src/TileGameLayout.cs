using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileGameLayout : MonoBehaviour
{
    public Vector2 gridCoordinate;
    public Vector2 levelContainerArray;
}
