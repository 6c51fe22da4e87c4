using UnityEngine;

/// <summary>
/// Empty MonoBehaviour marking the bottom edge of the battle field (found by MenuPanel).
/// </summary>
public class ScreenBottom : MonoBehaviour
{

}
