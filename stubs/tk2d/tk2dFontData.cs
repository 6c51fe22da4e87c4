// Stand-in for 2D Toolkit's tk2dFontData: a bitmap font asset; only the type is used.
using UnityEngine;

public class tk2dFontData : MonoBehaviour
{
}
