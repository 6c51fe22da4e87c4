using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoubleTCrossMatch : DoubleSpecialMatchBase
{
    public DoubleTCrossMatch(Tile tile) => throw new System.NotImplementedException();
}
