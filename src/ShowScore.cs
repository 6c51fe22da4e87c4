using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowScore
{
    public void Show(FloatScoreData data) => throw new System.NotImplementedException();
}
