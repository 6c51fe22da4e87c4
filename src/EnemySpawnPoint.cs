using UnityEngine;

/// <summary>
/// Empty MonoBehaviour marking where the enemy stands in a battle level.
/// </summary>
public class EnemySpawnPoint : MonoBehaviour
{

}
