// Stand-in for old TextMeshPro's TextMeshPro component: holds its text and text settings; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text { get; set; } = "";

        public TextMeshProFont font { get; set; }
        public Material fontSharedMaterial { get; set; }
        public float fontSize { get; set; } = 36f;
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }
        public float lineLength { get; set; }
        public bool isOrthographic { get; set; }
        public bool richText { get; set; } = true;
        public int sortingOrder { get; set; }
        public AnchorPositions anchor { get; set; } = AnchorPositions.TopLeft;
    }
}
