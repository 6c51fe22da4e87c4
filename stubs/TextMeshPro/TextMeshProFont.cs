// Stand-in for old TextMeshPro's TextMeshProFont: a font asset; only the type is used.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProFont : ScriptableObject
    {
    }
}
