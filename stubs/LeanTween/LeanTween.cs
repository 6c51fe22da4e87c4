// Stand-in for LeanTween (Dented Pixel) and the LeanTween Editor's LeanTweenPath: tweens really step every frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    notUsed, linear, easeInOutExpo, easeInOutCirc
}

// One running tween. Built by the LeanTween statics, configured through the set* chain.
public class LTDescr
{
    internal enum Kind { Move, MoveLocalY, Rotate, Scale, ScaleX, ScaleY, Value }

    internal Kind kind;
    internal GameObject gameObject;
    internal Vector3 from;
    internal Vector3 to;
    internal float time;
    internal float passed;
    internal float delay;
    internal bool started;
    internal bool pingPong;
    internal bool backwards;
    internal LeanTweenType easeType = LeanTweenType.linear;
    internal AnimationCurve easeCurve;
    internal Action<float> onUpdateFloat;
    internal Action<float, object> onUpdateObject;
    internal object onUpdateParam;
    internal Action onComplete;
    internal Action<object> onCompleteObject;
    internal object onCompleteParam;

    public LTDescr setEase(LeanTweenType easeType) { this.easeType = easeType; easeCurve = null; return this; }
    public LTDescr setEase(AnimationCurve easeCurve) { this.easeCurve = easeCurve; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    // Runs from -> to -> from ... for ever; the completion is never called.
    public LTDescr setLoopPingPong() { pingPong = true; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnComplete(Action<object> onComplete) { onCompleteObject = onComplete; return this; }
    public LTDescr setOnCompleteParam(object onCompleteParam) { this.onCompleteParam = onCompleteParam; return this; }
    public LTDescr setOnUpdateParam(object onUpdateParam) { this.onUpdateParam = onUpdateParam; return this; }

    // Reads the starting value off the target when the tween starts (after its delay).
    internal void Begin()
    {
        started = true;
        Transform t = gameObject.transform;
        switch (kind)
        {
            case Kind.Move: from = t.position; break;
            case Kind.MoveLocalY: from = new Vector3(t.localPosition.y, 0f, 0f); break;
            case Kind.Rotate: from = t.eulerAngles; break;
            case Kind.Scale: from = t.localScale; break;
            case Kind.ScaleX: from = new Vector3(t.localScale.x, 0f, 0f); break;
            case Kind.ScaleY: from = new Vector3(t.localScale.y, 0f, 0f); break;
        }
    }

    // Fraction of the way from 'from' to 'to' at the given time ratio (0..1).
    internal float Eased(float ratio)
    {
        if (easeCurve != null)
            return easeCurve.Evaluate(ratio);
        if (ratio >= 1f)
            return 1f;
        if (ratio <= 0f)
            return 0f;
        switch (easeType)
        {
            case LeanTweenType.easeInOutCirc:
                ratio *= 2f;
                if (ratio < 1f)
                    return -0.5f * ((float)Math.Sqrt(1f - ratio * ratio) - 1f);
                ratio -= 2f;
                return 0.5f * ((float)Math.Sqrt(1f - ratio * ratio) + 1f);
            case LeanTweenType.easeInOutExpo:
                ratio *= 2f;
                if (ratio < 1f)
                    return 0.5f * (float)Math.Pow(2f, 10f * (ratio - 1f));
                return 0.5f * (2f - (float)Math.Pow(2f, -10f * (ratio - 1f)));
            default:
                return ratio;
        }
    }

    // Writes the value at the given time ratio onto the target (or hands it to the update callback).
    internal void Apply(float ratio)
    {
        float e = Eased(backwards ? 1f - ratio : ratio);
        Vector3 v = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
        Transform t = gameObject.transform;
        switch (kind)
        {
            case Kind.Move: t.position = v; break;
            case Kind.MoveLocalY: t.localPosition = new Vector3(t.localPosition.x, v.x, t.localPosition.z); break;
            case Kind.Rotate: t.eulerAngles = v; break;
            case Kind.Scale: t.localScale = v; break;
            case Kind.ScaleX: t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z); break;
            case Kind.ScaleY: t.localScale = new Vector3(t.localScale.x, v.x, t.localScale.z); break;
            case Kind.Value:
                if (onUpdateFloat != null) onUpdateFloat(v.x);
                if (onUpdateObject != null) onUpdateObject(v.x, onUpdateParam);
                break;
        }
    }

    // Advances by dt; true when the tween has finished (its completion still to be called).
    internal bool Step(float dt)
    {
        if (!started)
        {
            delay -= dt;
            if (delay > 0f)
                return false;
            dt = -delay;
            Begin();
        }
        passed += dt;
        if (time <= 0f || passed >= time)
        {
            if (!pingPong)
            {
                Apply(1f);
                return true;
            }
            if (time <= 0f)
            {
                Apply(1f);
                return false;
            }
            while (passed >= time)
            {
                passed -= time;
                backwards = !backwards;
            }
        }
        Apply(passed / time);
        return false;
    }

    internal void Complete()
    {
        if (onComplete != null) onComplete();
        if (onCompleteObject != null) onCompleteObject(onCompleteParam);
    }
}

// Bezier path through points given in LeanTween's order: start, end handle, start handle, end, then the next segment's four...
// (every 4 points make a segment: p0 = pts[i], handle of p0 = pts[i+2], handle of p1 = pts[i+1], p1 = pts[i+3]).
// point(ratio) walks the path by its length, so equal ratios cover equal distances.
public class LTBezierPath
{
    private const int Samples = 20;
    private readonly Vector3[] pts;
    private readonly List<float> lengths = new List<float>();   // cumulative arc length after each sample, per segment
    private float length;

    public LTBezierPath(Vector3[] pts_)
    {
        pts = pts_ ?? new Vector3[0];
        if (pts.Length < 4)
            Debug.LogError("LeanTween - When passing values for a bezier path, you must pass four or more values!");
        for (int s = 0; s + 3 < pts.Length; s += 4)
        {
            Vector3 prev = pts[s];
            for (int i = 1; i <= Samples; i++)
            {
                Vector3 p = Segment(s, (float)i / Samples);
                length += Distance(prev, p);
                lengths.Add(length);
                prev = p;
            }
        }
    }

    public Vector3 point(float ratio)
    {
        if (lengths.Count == 0)
            return pts.Length > 0 ? pts[0] : new Vector3(0f, 0f, 0f);
        if (ratio < 0f) ratio = 0f;
        if (ratio > 1f) ratio = 1f;
        float want = ratio * length;
        int k = 0;
        while (k < lengths.Count - 1 && lengths[k] < want)
            k++;
        float before = k == 0 ? 0f : lengths[k - 1];
        float span = lengths[k] - before;
        float within = span > 0f ? (want - before) / span : 1f;
        int segment = k / Samples;
        float t = ((k % Samples) + within) / Samples;
        return Segment(segment * 4, t);
    }

    private Vector3 Segment(int s, float t)
    {
        Vector3 a = pts[s], b = pts[s + 2], c = pts[s + 1], d = pts[s + 3];
        float u = 1f - t;
        float wa = u * u * u, wb = 3f * u * u * t, wc = 3f * u * t * t, wd = t * t * t;
        return new Vector3(
            a.x * wa + b.x * wb + c.x * wc + d.x * wd,
            a.y * wa + b.y * wb + c.y * wc + d.y * wd,
            a.z * wa + b.z * wb + c.z * wc + d.z * wd);
    }

    private static float Distance(Vector3 p, Vector3 q)
    {
        float x = p.x - q.x, y = p.y - q.y, z = p.z - q.z;
        return (float)Math.Sqrt(x * x + y * y + z * z);
    }
}

// The static API, and the hidden runner object ("~LeanTween", kept across scene loads) whose Update steps every tween.
public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTween runner;

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(d => d.gameObject == gameObject);
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(d => d.gameObject == gameObject);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Move, to, time); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(to, 0f, 0f), time); }
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Rotate, to, time); }
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Scale, to, time); }
    public static LTDescr scaleX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.ScaleX, new Vector3(to, 0f, 0f), time); }
    public static LTDescr scaleY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.ScaleY, new Vector3(to, 0f, 0f), time); }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.Value, new Vector3(to, 0f, 0f), time);
        d.from = new Vector3(from, 0f, 0f);
        d.onUpdateFloat = callOnUpdate;
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<float, object> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, LTDescr.Kind.Value, new Vector3(to, 0f, 0f), time);
        d.from = new Vector3(from, 0f, 0f);
        d.onUpdateObject = callOnUpdate;
        return d;
    }

    /// <summary>
    /// The tween list has no limit here, unlike LeanTween, which keeps a fixed number of tween
    /// slots and logs an error when they run out.
    /// </summary>
    private static LTDescr Add(GameObject gameObject, LTDescr.Kind kind, Vector3 to, float time)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            go.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        LTDescr d = new LTDescr();
        d.kind = kind;
        d.gameObject = gameObject;
        d.to = to;
        d.time = time;
        tweens.Add(d);
        return d;
    }

    void Update()
    {
        if (runner != this)
            return;
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d))
                continue;   // cancelled by an earlier callback this frame
            if (d.gameObject == null)
            {
                tweens.Remove(d);   // its object was destroyed
                continue;
            }
            if (d.Step(dt) && tweens.Remove(d))
                d.Complete();
        }
    }
}

// LeanTween Editor's path component: the path's points, in LTBezierPath's order.
public class LeanTweenPath : MonoBehaviour
{
    /// <summary>
    /// A plain array that vec3 sets and returns. In the LeanTween Editor, the points are read from
    /// the path's control point objects in the scene.
    /// </summary>
    private Vector3[] points = new Vector3[0];
    public Vector3[] vec3 { get { return points; } set { points = value; } }
}
