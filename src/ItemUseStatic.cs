using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemUseStatic
{
    public ItemType itemType;
    public float addBlood;
    public int addMoves;
    public int addToScore;
    public bool inGameEnd;
}
