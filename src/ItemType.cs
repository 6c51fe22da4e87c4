using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ItemType
{
    CountStart,
    CrossMagicStick,
    EnergyBallFiveDestroyer,
    FiveMoreLife,
    FiveMoreSteps,
    FiveMoreTime,
    Gold,
    Hammer,
    HorizontalMagicStick,
    RaiseTenPerDestroyer,
    RandomDestroyer,
    ResurrectionInGame,
    SwappingItem,
    TwityNineMoreLife,
    VerticalMagicStick,
}
