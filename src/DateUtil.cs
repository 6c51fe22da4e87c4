using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class DateUtil
{
    public static double GetTimeStamp() => throw new System.NotImplementedException();
    public static string FormatTime(int seconds) => throw new System.NotImplementedException();
}
