using UnityEngine;

/// <summary>
/// Empty MonoBehaviour marking where the pet stands in a battle level.
/// </summary>
public class PetSpawnPoint : MonoBehaviour
{

}
