using UnityEngine;

/// <summary>
/// Empty MonoBehaviour marking the board's background plate; TileGameCenter anchors it with the
/// board.
/// </summary>
public class BackgroundBlocker : MonoBehaviour
{

}
