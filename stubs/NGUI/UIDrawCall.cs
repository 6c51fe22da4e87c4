// Stand-in for NGUI's UIDrawCall: the batch a widget is drawn in; only its render queue is kept.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public int renderQueue { get; set; }
}
