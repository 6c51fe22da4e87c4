// Stand-in for LeanTween (Dented Pixel) + LeanTween Editor (LeanTweenPath).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---------------- LeanTween (Dented Pixel), 2.x ----------------
public enum LeanTweenType
{
    notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
    easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc,
    easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, easeSpring, easeShake,
    punch, once, clamp, pingPong, animationCurve
}

public class LTDescr
{
    public int id { get; }
    public int uniqueId { get; }
    public LTDescr setEase(LeanTweenType easeType) => throw new System.NotImplementedException();
    public LTDescr setEase(AnimationCurve easeCurve) => throw new System.NotImplementedException();
    public LTDescr setDelay(float delay) => throw new System.NotImplementedException();
    public LTDescr setTime(float time) => throw new System.NotImplementedException();
    public LTDescr setLoopPingPong() => throw new System.NotImplementedException();
    public LTDescr setLoopPingPong(int loops) => throw new System.NotImplementedException();
    public LTDescr setLoopClamp() => throw new System.NotImplementedException();
    public LTDescr setLoopClamp(int loops) => throw new System.NotImplementedException();
    public LTDescr setLoopOnce() => throw new System.NotImplementedException();
    public LTDescr setRepeat(int repeat) => throw new System.NotImplementedException();
    public LTDescr setLoopType(LeanTweenType loopType) => throw new System.NotImplementedException();
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) => throw new System.NotImplementedException();
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) => throw new System.NotImplementedException();
    public LTDescr setOnComplete(Action onComplete) => throw new System.NotImplementedException();
    public LTDescr setOnComplete(Action<object> onComplete) => throw new System.NotImplementedException();
    public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam) => throw new System.NotImplementedException();
    public LTDescr setOnCompleteParam(object onCompleteParam) => throw new System.NotImplementedException();
    public LTDescr setOnUpdate(Action<float> onUpdate) => throw new System.NotImplementedException();
    public LTDescr setOnUpdate(Action<float, object> onUpdate, object onUpdateParam = null) => throw new System.NotImplementedException();
    public LTDescr setOnUpdateParam(object onUpdateParam) => throw new System.NotImplementedException();
    public LTDescr setOnStart(Action onStart) => throw new System.NotImplementedException();
    public LTDescr setDestroyOnComplete(bool doesPersist) => throw new System.NotImplementedException();
    public LTDescr setOrientToPath(bool doesOrient) => throw new System.NotImplementedException();
    public LTDescr setPath(LTBezierPath path) => throw new System.NotImplementedException();
    public LTDescr pause() => throw new System.NotImplementedException();
    public LTDescr resume() => throw new System.NotImplementedException();
    public void cancel() => throw new System.NotImplementedException();
}

public class LTBezierPath
{
    public Vector3[] pts;
    public float length;
    public bool orientToPath;
    public LTBezierPath() => throw new System.NotImplementedException();
    public LTBezierPath(Vector3[] pts_) => throw new System.NotImplementedException();
    public void setPoints(Vector3[] pts_) => throw new System.NotImplementedException();
    public Vector3 point(float ratio) => throw new System.NotImplementedException();
    public void place(Transform transform, float ratio) => throw new System.NotImplementedException();
    public void place(Transform transform, float ratio, Vector3 worldUp) => throw new System.NotImplementedException();
    public void placeLocal(Transform transform, float ratio) => throw new System.NotImplementedException();
    public void place2d(Transform transform, float ratio) => throw new System.NotImplementedException();
    public void gizmoDraw(float t = -1f) => throw new System.NotImplementedException();
}

public class LTSpline
{
    public Vector3[] pts;
    public LTSpline(params Vector3[] pts) => throw new System.NotImplementedException();
    public Vector3 point(float ratio) => throw new System.NotImplementedException();
    public void place(Transform transform, float ratio) => throw new System.NotImplementedException();
}

public class LeanTween : MonoBehaviour
{
    public static void init() => throw new System.NotImplementedException();
    public static void init(int maxSimultaneousTweens) => throw new System.NotImplementedException();
    public static void cancel(GameObject gameObject) => throw new System.NotImplementedException();
    public static void cancel(GameObject gameObject, int uniqueId) => throw new System.NotImplementedException();
    public static void cancel(int uniqueId) => throw new System.NotImplementedException();
    public static void cancelAll() => throw new System.NotImplementedException();
    public static bool isTweening(GameObject gameObject) => throw new System.NotImplementedException();
    public static bool isTweening(int uniqueId) => throw new System.NotImplementedException();
    public static void pause(GameObject gameObject) => throw new System.NotImplementedException();
    public static void resume(GameObject gameObject) => throw new System.NotImplementedException();
    public static LTDescr move(GameObject gameObject, Vector3 to, float time) => throw new System.NotImplementedException();
    public static LTDescr move(GameObject gameObject, Vector2 to, float time) => throw new System.NotImplementedException();
    public static LTDescr move(GameObject gameObject, Vector3[] to, float time) => throw new System.NotImplementedException();
    public static LTDescr move(GameObject gameObject, LTBezierPath to, float time) => throw new System.NotImplementedException();
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => throw new System.NotImplementedException();
    public static LTDescr moveLocal(GameObject gameObject, Vector3[] to, float time) => throw new System.NotImplementedException();
    public static LTDescr moveX(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr moveY(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr moveZ(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time) => throw new System.NotImplementedException();
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) => throw new System.NotImplementedException();
    public static LTDescr rotate(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) => throw new System.NotImplementedException();
    public static LTDescr rotateZ(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time) => throw new System.NotImplementedException();
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => throw new System.NotImplementedException();
    public static LTDescr scaleX(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr scaleY(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr scaleZ(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr alpha(GameObject gameObject, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr color(GameObject gameObject, Color to, float time) => throw new System.NotImplementedException();
    public static LTDescr value(GameObject gameObject, float from, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr value(GameObject gameObject, Action<float, object> callOnUpdate, float from, float to, float time) => throw new System.NotImplementedException();
    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time) => throw new System.NotImplementedException();
    public static LTDescr value(GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time) => throw new System.NotImplementedException();
    public static LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time) => throw new System.NotImplementedException();
    public static LTDescr delayedCall(float delayTime, Action callback) => throw new System.NotImplementedException();
    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) => throw new System.NotImplementedException();
}

// LeanTween Editor (Dented Pixel): path component
public class LeanTweenPath : MonoBehaviour
{
    public enum LeanTweenPathType { bezier, spline }
    public LeanTweenPathType pathType;
    public Transform[] pts;
    public Vector3[] vec3 { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
    public int count { get; }
}

