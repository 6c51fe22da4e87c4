using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonTool
{
    public static ButtonTool GetInstance() => throw new System.NotImplementedException();
    public void OnUpdate() => throw new System.NotImplementedException();
}
