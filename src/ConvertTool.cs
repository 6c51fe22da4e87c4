using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ConvertTool
{
    public static Dictionary<string, string> ConvertStringToDic(string str) => throw new System.NotImplementedException();
    public static string ConvertDicToStringNoT(Dictionary<string, string> dic) => throw new System.NotImplementedException();
}
