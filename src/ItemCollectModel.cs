using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemCollectModel
{
    public ItemTypeEnum itemType;
    public int itemCount;
}
