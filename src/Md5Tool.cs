using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Md5Tool
{
    public static string CalculateMD5Hash(string input) => throw new System.NotImplementedException();
}
