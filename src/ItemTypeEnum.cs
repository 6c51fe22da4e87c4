using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ItemTypeEnum
{
    Apple,
    BowlingBall,
    Cake,
    Carrot,
    FryingPan,
    Heart,
    Ice,
    Lighting,
    MatchSpecial,
    MatchSpecialAndFive,
    MatchSpecialAndT,
    MatchT,
    MatchTAndFive,
    MatchTwoFive,
    Meteor,
    None,
    NULL,
    SlingShot,
    Stone,
    TileFire,
    TileFlower,
    TileMashroom,
    TileSun,
    TileTree,
    TileWater,
    MatchTwoSpecial,
}
