// Stand-in for 2D Toolkit's tk2dTextMesh: holds its text; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
}
