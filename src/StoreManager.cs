using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreManager
{
    public static StoreManager GetInstance() => throw new System.NotImplementedException();
    public void PurchaseItem(ProductEnum product, Action<PurchaseResultData> callback) => throw new System.NotImplementedException();
}
