// Stand-in for NGUI's UIScrollView: remembers where its content started and ResetPosition puts it back there.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 mStart;
    bool mStartKept;

    void Awake()
    {
        KeepStart();
    }

    void KeepStart()
    {
        if (mStartKept) return;
        mStart = transform.localPosition;
        mStartKept = true;
    }

    public void ResetPosition()
    {
        KeepStart();
        transform.localPosition = mStart;
    }
}
