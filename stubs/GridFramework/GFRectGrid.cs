// Stand-in for Grid Framework (GFRectGrid).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- Grid Framework (Hiryu Games / HiPhish) ----
public abstract class GFGrid : MonoBehaviour
{
    public abstract Vector3 GridToWorld(Vector3 gridPoint);
    public abstract Vector3 WorldToGrid(Vector3 worldPoint);
}
public class GFRectGrid : GFGrid
{
    public Vector3 spacing;
    public override Vector3 GridToWorld(Vector3 gridPoint) => throw new System.NotImplementedException();
    public override Vector3 WorldToGrid(Vector3 worldPoint) => throw new System.NotImplementedException();
}

