using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum TileTypeEnum
{
    ColorStar,
    DiscolourTile,
    DoubleObstacle,
    Item,
    MatchFive,
    MatchT,
    Normal,
    QuickSand,
    Spawner,
    SpecialHorizon,
    SpecialVertical,
    SpiderWeb,
    Super,
    TimeBomb,
    TimeBonus,
}
