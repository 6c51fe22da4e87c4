// Stand-in for NGUI's UIEventListener: turns the touch messages its object receives into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    // Messages sent by the touch device (SendMessage).
    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    void OnEnable() { ListenToDevice(true); }
    void OnDisable() { ListenToDevice(false); }

    // The device stand-in reports a drag as a static event rather than a message.
    void ListenToDevice(bool on)
    {
        if (on) Device.OnDrag += DeviceDrag; else Device.OnDrag -= DeviceDrag;
    }

    void DeviceDrag(GameObject target, Vector2 direction)
    {
        if (target == gameObject) OnDrag(direction);
    }
}
