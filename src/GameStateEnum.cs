using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum GameStateEnum
{
    CanMoveTiles,
    CantMoveTiles,
    GameStart,
    None,
    UseCrossMagicStickItem,
    UseHammerItem,
    UseHorizontalMagicStickItem,
    UseSwappingItem,
    UseVerticalMagicStickItem,
}
