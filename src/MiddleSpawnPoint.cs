using UnityEngine;

/// <summary>
/// Empty MonoBehaviour marking where the pet stands in a level without a battle.
/// </summary>
public class MiddleSpawnPoint : MonoBehaviour
{

}
