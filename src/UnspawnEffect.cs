using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnspawnEffect : MonoBehaviour
{
    public void Unspawn() => throw new System.NotImplementedException();
}
