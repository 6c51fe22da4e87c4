using UnityEngine;

/// <summary>
/// Empty MonoBehaviour marking the health-bar sprite under a LabelUpTool.
/// </summary>
public class BloodSprite : MonoBehaviour
{

}
