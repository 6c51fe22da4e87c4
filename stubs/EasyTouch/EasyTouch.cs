// Stand-in for EasyTouch 3 (Hedgehog Team): turns the device stand-in's taps and drags into EasyTouch's static gesture events.
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    public GameObject pickObject;          // the object under the touch
    public Vector2 position;               // screen position of the finger now
    public Vector2 deltaPosition;          // finger movement since the last frame
    public EasyTouch.SwipeType swipe;      // direction of the movement since the touch began
    public float actionTime;               // seconds since the touch began
}

public class ECamera
{
    public Camera camera;
}

// A tap raises On_TouchStart, On_SimpleTap, On_TouchUp at once. A drag is a touch over several frames:
// On_TouchStart; then each frame On_TouchDown while the finger moves (the first such frame also raises
// On_DragStart, or On_SwipeStart), On_Drag (or On_Swipe); then On_DragEnd (or On_SwipeEnd), On_TouchUp.
// The touch lands on the touched object's position. The picked object (pickObject) is the 2D collider there on
// pickableLayers2D nearest the camera (smallest z), else the touched object if it has a 3D collider, else none.
// Drag events when an object was picked, swipe events otherwise.
// The finger moves from the object's screen point to the screen point one world unit away in the drag's direction.
public class EasyTouch : MonoBehaviour
{
    public enum SwipeType { None, Left, Right, Up, Down }

    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void DragStartHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);
    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event SimpleTapHandler On_SimpleTap;
    public static event DragStartHandler On_DragStart;
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;
    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;

    public List<ECamera> touchCameras = new List<ECamera>();
    public LayerMask pickableLayers2D = -1;

    private const int DragFrames = 5;

    private static EasyTouch current;
    private static Vector2 fingerPosition;

    // The drag in progress.
    private static GameObject dragTarget;
    private static bool dragPicked;
    private static Vector2 dragStart;
    private static Vector2 dragEnd;
    private static float dragStartTime;
    private static int dragLastFrame;
    private static int dragStep = -1;

    static EasyTouch()
    {
        Device.OnTap += Tap;
        Device.OnDrag += Drag;
    }

    // The scene's EasyTouch; one is made (and kept across scene loads) when there is none.
    public static EasyTouch instance
    {
        get
        {
            if (current == null)
            {
                GameObject go = new GameObject("EasyTouch");
                DontDestroyOnLoad(go);
                go.AddComponent<EasyTouch>();
            }
            return current;
        }
    }

    void Awake()
    {
        current = this;
        if (touchCameras == null)
            touchCameras = new List<ECamera>();
        if (touchCameras.Count == 0)
        {
            ECamera c = new ECamera();
            c.camera = Camera.main;
            touchCameras.Add(c);
        }
    }

    public static Vector2 GetFingerPosition(int fingerIndex)
    {
        return fingerPosition;
    }

    private static void Tap(GameObject target)
    {
        fingerPosition = ScreenPoint(target.transform.position);
        target = Pick(target);
        Gesture g = MakeGesture(target, new Vector2(0f, 0f), SwipeType.None, 0f);
        if (On_TouchStart != null) On_TouchStart(g);
        g = MakeGesture(target, new Vector2(0f, 0f), SwipeType.None, 0f);
        if (On_SimpleTap != null) On_SimpleTap(g);
        g = MakeGesture(target, new Vector2(0f, 0f), SwipeType.None, 0f);
        if (On_TouchUp != null) On_TouchUp(g);
    }

    private static void Drag(GameObject target, Vector2 direction)
    {
        if (dragStep >= 0)
            EndDrag();   // a new touch ends the one still running
        Vector3 p = target.transform.position;
        dragTarget = Pick(target);
        dragPicked = dragTarget != null;
        dragStart = ScreenPoint(p);
        dragEnd = ScreenPoint(new Vector3(p.x + direction.x, p.y + direction.y, p.z));
        dragStartTime = Time.time;
        dragLastFrame = Time.frameCount;
        dragStep = 0;
        fingerPosition = dragStart;
        Gesture g = MakeGesture(dragTarget, new Vector2(0f, 0f), SwipeType.None, 0f);
        if (On_TouchStart != null) On_TouchStart(g);
    }

    private static GameObject Pick(GameObject target)
    {
        Vector3 p = target.transform.position;
        Collider2D best = null;
        foreach (Collider2D c in Physics2D.OverlapPointAll(new Vector2(p.x, p.y), instance.pickableLayers2D))
        {
            if (best == null || c.transform.position.z < best.transform.position.z)
                best = c;
        }
        if (best != null)
            return best.gameObject;
        return target.collider != null ? target : null;
    }

    void Update()
    {
        if (current != this || dragStep < 0 || Time.frameCount == dragLastFrame)
            return;
        dragLastFrame = Time.frameCount;
        if (dragStep == DragFrames)
        {
            EndDrag();
            return;
        }
        dragStep++;
        Vector2 before = fingerPosition;
        float k = (float)dragStep / DragFrames;
        fingerPosition = new Vector2(dragStart.x + (dragEnd.x - dragStart.x) * k, dragStart.y + (dragEnd.y - dragStart.y) * k);
        Vector2 delta = new Vector2(fingerPosition.x - before.x, fingerPosition.y - before.y);
        SwipeType swipe = SwipeOf(dragEnd.x - dragStart.x, dragEnd.y - dragStart.y);
        float t = Time.time - dragStartTime;
        GameObject target = dragTarget;
        if (On_TouchDown != null) On_TouchDown(MakeGesture(target, delta, swipe, t));
        if (dragStep == 1)
        {
            if (dragPicked) { if (On_DragStart != null) On_DragStart(MakeGesture(target, delta, swipe, t)); }
            else { if (On_SwipeStart != null) On_SwipeStart(MakeGesture(target, delta, swipe, t)); }
        }
        if (dragPicked) { if (On_Drag != null) On_Drag(MakeGesture(target, delta, swipe, t)); }
        else { if (On_Swipe != null) On_Swipe(MakeGesture(target, delta, swipe, t)); }
    }

    private static void EndDrag()
    {
        GameObject target = dragTarget;
        SwipeType swipe = dragStep > 0 ? SwipeOf(dragEnd.x - dragStart.x, dragEnd.y - dragStart.y) : SwipeType.None;
        float t = Time.time - dragStartTime;
        bool picked = dragPicked;
        dragStep = -1;
        dragTarget = null;
        if (picked) { if (On_DragEnd != null) On_DragEnd(MakeGesture(target, new Vector2(0f, 0f), swipe, t)); }
        else { if (On_SwipeEnd != null) On_SwipeEnd(MakeGesture(target, new Vector2(0f, 0f), swipe, t)); }
        if (On_TouchUp != null) On_TouchUp(MakeGesture(target, new Vector2(0f, 0f), swipe, t));
    }

    private static Gesture MakeGesture(GameObject target, Vector2 delta, SwipeType swipe, float actionTime)
    {
        Gesture g = new Gesture();
        g.pickObject = target;
        g.position = fingerPosition;
        g.deltaPosition = delta;
        g.swipe = swipe;
        g.actionTime = actionTime;
        return g;
    }

    private static SwipeType SwipeOf(float x, float y)
    {
        if (x == 0f && y == 0f)
            return SwipeType.None;
        if (System.Math.Abs(x) >= System.Math.Abs(y))
            return x > 0f ? SwipeType.Right : SwipeType.Left;
        return y > 0f ? SwipeType.Up : SwipeType.Down;
    }

    // Screen point of a world point through the main camera.
    private static Vector2 ScreenPoint(Vector3 world)
    {
        Camera cam = Camera.main;
        if (cam == null)
            return new Vector2(world.x, world.y);
        Vector3 s = cam.WorldToScreenPoint(world);
        return new Vector2(s.x, s.y);
    }
}
