using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class RandomizeListTool
{
    public static List<TileContainerBase> RandomizeContainerList(List<TileContainerBase> list) => throw new System.NotImplementedException();
    public static List<Tile> RandomizeTileList(List<Tile> list) => throw new System.NotImplementedException();
}
