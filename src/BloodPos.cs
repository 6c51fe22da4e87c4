using UnityEngine;

/// <summary>
/// Empty MonoBehaviour marking the point in the battle field where the health bar is placed
/// (found by MenuPanel).
/// </summary>
public class BloodPos : MonoBehaviour
{

}
