using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NotifyUtil
{
    public static void SendNotifyToUI(UIMessageEnum message, object param = null) => throw new System.NotImplementedException();
    public static void SendNotifyToHamster(string method, object param) => throw new System.NotImplementedException();
    public static void SendNotifyToEnemy(string method, object param) => throw new System.NotImplementedException();
}
