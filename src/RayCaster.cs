using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RayCaster : MonoBehaviour
{
    public RaycastHit2D CastRayForward(int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D CastRayForward(Vector3 origin, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D EditorCastRayForward(int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D CastRayUp(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D CastRayDown(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D CastRayLeft(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D CastRayRight(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D CastRayLeftUp(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D CastRayRightUp(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D CastRayLeftDown(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D CastRayRightDown(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D[] CastRayUpAll(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D[] CastRayDownAll(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D[] CastRayLeftAll(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D[] CastRayRightAll(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D[] CastRayLeftUpAll(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D[] CastRayRightUpAll(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D[] CastRayLeftDownAll(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
    public RaycastHit2D[] CastRayRightDownAll(Vector3 origin, float distance, int layerMask) => throw new System.NotImplementedException();
}
