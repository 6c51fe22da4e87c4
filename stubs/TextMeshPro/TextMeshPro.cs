// Stand-in for TextMeshPro (TMPro, Digital Native Studios; pre-Unity-acquisition API).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---------------- TextMeshPro (pre-Unity TMPro) ----------------
namespace TMPro
{
    public enum AnchorPositions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, BaseLine, None }
    public enum AlignmentTypes { Left, Center, Right, Justified }
    public class TextMeshProFont : ScriptableObject
    {
        public Material material;
    }
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; }
        public TextMeshProFont font { get; set; }
        public Material fontSharedMaterial { get; set; }
        public Material fontMaterial { get; set; }
        public float fontSize { get; set; }
        public Color color { get; set; }
        public Color32 faceColor { get; set; }
        public Color32 outlineColor { get; set; }
        public float outlineWidth { get; set; }
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }
        public bool enableWordWrapping { get; set; }
        public bool enableKerning { get; set; }
        public bool isOrthographic { get; set; }
        public bool richText { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public AnchorPositions anchor { get; set; }
        public AlignmentTypes alignment { get; set; }
        public float lineLength { get; set; }
        public void SetText(string text, float arg0) => throw new System.NotImplementedException();
        public void SetText(string text, float arg0, float arg1) => throw new System.NotImplementedException();
        public void ForceMeshUpdate() => throw new System.NotImplementedException();
    }
}

