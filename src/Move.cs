using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Move
{
    public Tile sourceTile;
    public int unit;
}
