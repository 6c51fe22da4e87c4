using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarShow : MonoBehaviour
{
    public void UpdateStars(int stars) => throw new System.NotImplementedException();
}
