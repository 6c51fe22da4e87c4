using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StepInformation : MonoBehaviour
{
    public ItemType itemType;
    public string key;
    public void Guide() => throw new System.NotImplementedException();
}
