// Stand-in for EasyTouch (Hedgehog Team).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---------------- EasyTouch (Hedgehog Team) 3.x ----------------
public class Gesture
{
    public int fingerIndex;
    public int touchCount;
    public Vector2 startPosition;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float actionTime;
    public float deltaTime;
    public EasyTouch.SwipeType swipe;
    public float swipeLength;
    public Vector2 swipeVector;
    public float deltaPinch;
    public float twistAngle;
    public float twoFingerDistance;
    public GameObject pickObject;
    public GameObject otherReceiver;
    public bool isHoverReservedArea;
    public Vector3 GetTouchToWordlPoint(float z, bool worldZ = false) => throw new System.NotImplementedException();
    public float GetSwipeOrDragAngle() => throw new System.NotImplementedException();
    public bool IsInRect(Rect rect, bool guiRect = false) => throw new System.NotImplementedException();
}

public class EasyTouch : MonoBehaviour
{
    public enum SwipeType { None, Left, Right, Up, Down, Other }
    public delegate void TouchCancelHandler(Gesture gesture);
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void DoubleTapHandler(Gesture gesture);
    public delegate void LongTapStartHandler(Gesture gesture);
    public delegate void LongTapHandler(Gesture gesture);
    public delegate void LongTapEndHandler(Gesture gesture);
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);
    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public static event TouchCancelHandler On_Cancel;
    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event SimpleTapHandler On_SimpleTap;
    public static event DoubleTapHandler On_DoubleTap;
    public static event LongTapStartHandler On_LongTapStart;
    public static event LongTapHandler On_LongTap;
    public static event LongTapEndHandler On_LongTapEnd;
    public static event DragStartHandler On_DragStart;
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;
    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;
    public static EasyTouch instance;
    public List<ECamera> touchCameras;
    public static Vector2 GetFingerPosition(int fingerIndex) => throw new System.NotImplementedException();
    public static int GetTouchCount() => throw new System.NotImplementedException();
    public static void SetEnabled(bool enable) => throw new System.NotImplementedException();
    public static bool GetEnabled() => throw new System.NotImplementedException();
    public static void SetEnable2DCollider(bool enable) => throw new System.NotImplementedException();
}

public class ECamera
{
    public Camera camera;
    public bool guiCamera;
}

