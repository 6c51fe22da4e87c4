using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum TileContainerTypeEnum
{
    Ceiling,
    Empty,
    Ground,
    Normal,
    Solid,
    Spawner,
}
