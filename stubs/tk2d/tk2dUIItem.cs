// Stand-in for 2D Toolkit's tk2dUIItem: a tap on its object raises its click event and sends the click message to sendMessageTarget.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;
    public event Action<tk2dUIItem> OnClickUIItem;

    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";

    void OnEnable() { ListenToDevice(true); }
    void OnDisable() { ListenToDevice(false); }

    // Taps come from the device stand-in's static event.
    void ListenToDevice(bool on)
    {
        if (on) Device.OnTap += DeviceTap; else Device.OnTap -= DeviceTap;
    }

    void DeviceTap(GameObject target)
    {
        if (target != gameObject) return;
        // A switched-off collider takes no touches.
        if (collider != null && !collider.enabled) return;

        if (OnClick != null) OnClick();
        if (OnClickUIItem != null) OnClickUIItem(this);
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.RequireReceiver);
    }
}
