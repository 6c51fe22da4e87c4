using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileMatchResult
{
    public List<TileBehaviour> matchedTiles;
    public TileMatchType matchType;
    public TileMatchDirection direction;
    public int convertTileIndex;
    public bool manuallyMoved;
}
