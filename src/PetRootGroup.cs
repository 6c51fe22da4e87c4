using UnityEngine;

/// <summary>
/// Empty MonoBehaviour marking the parent of the pet and enemy spawn points.
/// </summary>
public class PetRootGroup : MonoBehaviour
{

}
