// Stand-in for 2D Toolkit - tk2d (Unikron Software).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class tk2dSpriteCollectionData : MonoBehaviour
{
    public int Count { get; }
    public int GetSpriteIdByName(string name) => throw new System.NotImplementedException();
}
public class tk2dSpriteDefinition
{
    public string name;
    public Bounds GetBounds() => throw new System.NotImplementedException();
    public Bounds GetUntrimmedBounds() => throw new System.NotImplementedException();
}

public class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }
    public Color color { get; set; }
    public Vector3 scale { get; set; }
    public int spriteId { get; set; }
    public bool FlipX { get; set; }
    public bool FlipY { get; set; }
    public int SortingOrder { get; set; }
    public tk2dSpriteCollectionData Collection { get; set; }
    public tk2dSpriteDefinition CurrentSprite { get; }
    public tk2dSpriteDefinition GetCurrentSpriteDef() => throw new System.NotImplementedException();
    public void SetSprite(int newSpriteId) => throw new System.NotImplementedException();
    public bool SetSprite(string spriteName) => throw new System.NotImplementedException();
    public void SetSprite(tk2dSpriteCollectionData newCollection, int spriteId) => throw new System.NotImplementedException();
    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName) => throw new System.NotImplementedException();
    public int GetSpriteIdByName(string name) => throw new System.NotImplementedException();
    public Bounds GetBounds() => throw new System.NotImplementedException();
    public Bounds GetUntrimmedBounds() => throw new System.NotImplementedException();
    public virtual void Build() => throw new System.NotImplementedException();
    public void ForceBuild() => throw new System.NotImplementedException();
}

public class tk2dSprite : tk2dBaseSprite
{
    public static tk2dSprite AddComponent(GameObject go, tk2dSpriteCollectionData spriteCollection, int spriteId) => throw new System.NotImplementedException();
    public static tk2dSprite AddComponent(GameObject go, tk2dSpriteCollectionData spriteCollection, string spriteName) => throw new System.NotImplementedException();
}

public class tk2dFontData : MonoBehaviour
{
    public Material material;
    public float lineHeight;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; }
    public Color color { get; set; }
    public Color color2 { get; set; }
    public Vector3 scale { get; set; }
    public tk2dFontData font { get; set; }
    public TextAnchor anchor { get; set; }
    public int maxChars { get; set; }
    public bool inlineStyling { get; set; }
    public bool useGradient { get; set; }
    public int SortingOrder { get; set; }
    public void Commit() => throw new System.NotImplementedException();
    public void ForceBuild() => throw new System.NotImplementedException();
}

public class tk2dCameraSettings { public float orthographicSize; }
public class tk2dCamera : MonoBehaviour
{
    public static tk2dCamera Instance { get; }
    public Camera ScreenCamera { get; }
    public tk2dCameraSettings CameraSettings { get; }
    public float ZoomFactor { get; set; }
    public Vector2 TargetResolution { get; }
    public Rect ScreenExtents { get; }
    public Vector2 NativeResolution { get; }
    public int nativeResolutionWidth;
    public int nativeResolutionHeight;
    public Vector2 forceResolution;
    public bool forceResolutionInEditor;
}

public class tk2dCameraAnchor : MonoBehaviour
{
    public tk2dBaseSprite.Anchor AnchorPoint { get; set; }
    public Vector2 AnchorOffsetPixels { get; set; }
    public Camera AnchorCamera { get; set; }
    public tk2dCamera AnchorTk2dCamera { get; set; }
    public bool AnchorToNativeBounds { get; set; }
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
    public tk2dUIItem uiItem;
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;
    public event Action<tk2dUIItem> OnDownUIItem;
    public event Action<tk2dUIItem> OnUpUIItem;
    public event Action<tk2dUIItem> OnClickUIItem;
    public event Action<tk2dUIItem> OnReleaseUIItem;
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName;
    public string SendMessageOnUpMethodName;
    public string SendMessageOnClickMethodName;
    public string SendMessageOnReleaseMethodName;
    public bool isChildOfAnotherUIItem;
    public bool registerPressFromChildren;
    public bool isHoverEnabled;
    public bool IsPressed { get; }
    public void SimulateClick() => throw new System.NotImplementedException();
}

public class tk2dUITweenItem : tk2dUIBaseItemControl
{
    public Vector3 onDownScale;
    public float tweenDuration;
    public bool canButtonBeHeldDown;
    public bool useOnReleaseInsteadOfOnUp;
}

public class tk2dSpriteFromTexture : MonoBehaviour
{
    public Texture texture;
    public tk2dBaseSprite.Anchor anchor;
    public void Create(tk2dSpriteCollectionSize spriteCollectionSize, Texture texture, tk2dBaseSprite.Anchor anchor) => throw new System.NotImplementedException();
    public void ForceBuild() => throw new System.NotImplementedException();
    public void Clear() => throw new System.NotImplementedException();
    public void UpdateMe() => throw new System.NotImplementedException();   // not in stock tk2d (stock: ForceBuild) - customised/other version?
}
public class tk2dSpriteCollectionSize
{
    public static tk2dSpriteCollectionSize Default() => throw new System.NotImplementedException();
    public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter) => throw new System.NotImplementedException();
}

namespace tk2dRuntime.TileMap
{
    public class TileInfo { }
}

