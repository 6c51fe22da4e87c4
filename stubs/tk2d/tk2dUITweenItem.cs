// Stand-in for 2D Toolkit's tk2dUITweenItem: the press-scale effect of a button; only switched on and off, nothing is animated.
using UnityEngine;

public class tk2dUITweenItem : MonoBehaviour
{
}
