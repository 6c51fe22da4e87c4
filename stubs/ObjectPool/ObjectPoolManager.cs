// Stand-in for ObjectPoolManager.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- object pool ----
public static class ObjectPoolManager
{
    public static void Init() => throw new System.NotImplementedException();
    public static void New(Transform prefab, int count) => throw new System.NotImplementedException();
    public static void New(GameObject prefab, int count) => throw new System.NotImplementedException();
    public static GameObject Spawn(Transform prefab) => throw new System.NotImplementedException();
    public static GameObject Spawn(Transform prefab, Vector3 position, Quaternion rotation) => throw new System.NotImplementedException();
    public static GameObject SpawnLimited(Transform prefab, Vector3 position, Quaternion rotation) => throw new System.NotImplementedException();
    public static void Unspawn(GameObject obj) => throw new System.NotImplementedException();
    public static void Unspawn(Transform obj) => throw new System.NotImplementedException();
    public static List<GameObject> GetList(GameObject prefab) => throw new System.NotImplementedException();
    public static void ClearAll() => throw new System.NotImplementedException();
}

