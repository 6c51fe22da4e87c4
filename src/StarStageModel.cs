using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarStageModel
{
    public StarStageEnum starType;
    public int starScore;
}
