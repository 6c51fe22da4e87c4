using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ---- misc static helpers ----
public static class GameObjectUtil
{
    public static Transform LoadGameObject(string resourcePath) => throw new System.NotImplementedException();
    public static Transform InstantiateObject(Transform prefab) => throw new System.NotImplementedException();
    public static Transform InstantiateObject(Transform prefab, Transform parent, LayerMaskEnum layer) => throw new System.NotImplementedException();
    public static T FindObjectByType<T>() where T : UnityEngine.Object => throw new System.NotImplementedException();
    public static T[] FindObjectsByType<T>() where T : UnityEngine.Object => throw new System.NotImplementedException();
    public static Transform FindTransformWithTag(GameTagEnum tag) => throw new System.NotImplementedException();
    public static void ActiveChildren(GameObject parent, bool active) => throw new System.NotImplementedException();
}
