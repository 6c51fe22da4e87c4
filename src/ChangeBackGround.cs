using UnityEngine;

/// <summary>
/// Empty MonoBehaviour marking the level background; its renderer gets the background texture.
/// </summary>
public class ChangeBackGround : MonoBehaviour
{

}
