// Stand-in for NGUI's UITable: Reposition sorts the (active) children by name and lays them out in columns sized by their widgets.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nothing lays the table out on Start here, unlike NGUI's UITable, which repositions itself when
/// it starts; here Reposition has to be called.
/// </summary>
public class UITable : MonoBehaviour
{
    public int columns = 0;
    public Vector2 padding = new Vector2(0f, 0f);
    public bool sorted = true;
    public bool hideInactive = true;

    public virtual void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = (list.Count + cols - 1) / cols;
        Vector2[] sizes = new Vector2[list.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            sizes[i] = SizeOf(list[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], sizes[i].x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], sizes[i].y);
        }

        float yOffset = 0f;
        for (int r = 0; r < rows; r++)
        {
            float xOffset = 0f;
            for (int c = 0; c < cols && r * cols + c < list.Count; c++)
            {
                int i = r * cols + c;
                Transform t = list[i];
                t.localPosition = new Vector3(xOffset + padding.x + sizes[i].x * 0.5f,
                                              -(yOffset + padding.y + sizes[i].y * 0.5f),
                                              t.localPosition.z);
                xOffset += colWidth[c] + padding.x * 2f;
            }
            yOffset += rowHeight[r] + padding.y * 2f;
        }
    }

    // The size of a cell's content: the largest width and height among its active widgets.
    static Vector2 SizeOf(Transform t)
    {
        Vector2 size = new Vector2(0f, 0f);
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
        {
            size.x = Mathf.Max(size.x, w.width);
            size.y = Mathf.Max(size.y, w.height);
        }
        return size;
    }
}
