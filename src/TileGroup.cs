using UnityEngine;

/// <summary>
/// Empty MonoBehaviour marking the parent of the board's tiles.
/// </summary>
public class TileGroup : MonoBehaviour
{

}
