// Stand-in for NGUI (Tasharen Entertainment) 3.x.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }
    public AnchorPoint leftAnchor;
    public AnchorPoint rightAnchor;
    public AnchorPoint bottomAnchor;
    public AnchorPoint topAnchor;
    public virtual float alpha { get; set; }
    public Transform cachedTransform { get; }
    public GameObject cachedGameObject { get; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public Color color { get; set; }
    public int width { get; set; }
    public int height { get; set; }
    public int depth { get; set; }
    public Pivot pivot { get; set; }
    public Vector2 localSize { get; }
    public UIDrawCall drawCall;
    public UIPanel panel;
    public virtual Material material { get; set; }
    public virtual Texture mainTexture { get; set; }
    public virtual void MakePixelPerfect() => throw new System.NotImplementedException();
    public void MarkAsChanged() => throw new System.NotImplementedException();
}

public class UIDrawCall : MonoBehaviour
{
    public int renderQueue { get; set; }
    public int finalRenderQueue { get; }
}

public class UIAtlas : MonoBehaviour { }

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum Flip { Nothing, Horizontally, Vertically, Both }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public virtual Type type { get; set; }
    public Flip flip { get; set; }
    public float fillAmount { get; set; }
    public FillDirection fillDirection { get; set; }
    public bool invert { get; set; }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
    public Rect uvRect { get; set; }
    public Shader shader { get; set; }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }
    public enum Overflow { ShrinkContent, ClampContent, ResizeHeight, ResizeFreely }
    public string text { get; set; }
    public int fontSize { get; set; }
    public Font trueTypeFont { get; set; }
    public Effect effectStyle { get; set; }
    public Color effectColor { get; set; }
    public Overflow overflowMethod { get; set; }
    public int maxLineCount { get; set; }
    public int spacingX { get; set; }
    public int spacingY { get; set; }
    public bool supportEncoding { get; set; }
    public Vector2 printedSize { get; }
}

public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }
    public int depth { get; set; }
    public int sortingOrder { get; set; }
    public int startingRenderQueue { get; set; }
    public RenderQueue renderQueue;
    public Vector2 clipOffset { get; set; }
    public Vector4 baseClipRegion { get; set; }
    public void Refresh() => throw new System.NotImplementedException();
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement;
    public int maxPerLine;
    public float cellWidth;
    public float cellHeight;
    public bool animateSmoothly;
    public bool hideInactive;
    public bool keepWithinPanel;
    public bool sorted;
    public bool repositionNow { set => throw new System.NotImplementedException(); }
    public virtual void Reposition() => throw new System.NotImplementedException();
    public List<Transform> GetChildList() => throw new System.NotImplementedException();
}

public class UITable : UIWidgetContainer
{
    public int columns;
    public Vector2 padding;
    public bool hideInactive;
    public bool repositionNow { set => throw new System.NotImplementedException(); }
    public virtual void Reposition() => throw new System.NotImplementedException();
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public Movement movement;
    public UIPanel panel { get; }
    public bool isDragging { get; }
    public void ResetPosition() => throw new System.NotImplementedException();
    public void UpdatePosition() => throw new System.NotImplementedException();
    public void SetDragAmount(float x, float y, bool updateScrollbars) => throw new System.NotImplementedException();
    public virtual void MoveRelative(Vector3 relative) => throw new System.NotImplementedException();
    public void MoveAbsolute(Vector3 absolute) => throw new System.NotImplementedException();
    public void RestrictWithinBounds(bool instant) => throw new System.NotImplementedException();
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
    public Camera uiCamera;
    public GameObject container;
    public Side side;
    public bool runOnlyOnce;
    public Vector2 relativeOffset;
    public Vector2 pixelOffset;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);
    public object parameter;
    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public FloatDelegate onScroll;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragOut;
    public VoidDelegate onDragEnd;
    public ObjectDelegate onDrop;
    public KeyCodeDelegate onKey;
    public BoolDelegate onTooltip;
    public static UIEventListener Get(GameObject go) => throw new System.NotImplementedException();
}

