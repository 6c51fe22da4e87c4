using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum TileElementEnum
{
    None,
    RainbowPotion,
    TileFire,
    TileFireHorizontalSpecial,
    TileFireTSpecial,
    TileFireVerticalSpecial,
    TileFlower,
    TileFlowerHorizontalSpecial,
    TileFlowerTSpecial,
    TileFlowerVerticalSpecial,
    TileMashroom,
    TileMashroomHorizontalSpecial,
    TileMashroomTSpecial,
    TileMashroomVerticalSpecial,
    TileNone,
    TileSun,
    TileSunHorizontalSpecial,
    TileSunTSpecial,
    TileSunVerticalSpecial,
    TileTree,
    TileTreeHorizontalSpecial,
    TileTreeTSpecial,
    TileTreeVerticalSpecial,
    TileWater,
    TileWaterHorizontalSpecial,
    TileWaterTSpecial,
    TileWaterVerticalSpecial,
    TotalElements,
}
