/*
 * Forwards an animation-complete callback to the Tile on the parent object, and provides helpers
 * that return a Vector3 with chosen components replaced, leaving the caller's struct unchanged.
 */
using UnityEngine;

public class AnimationEventHelper : MonoBehaviour
{
    private Tile _ownerTile;
    private void Awake()
    {
        // The Tile is looked up once, and when the parent has none the completion callback does
        // nothing.
        _ownerTile = transform.parent.GetComponent<Tile>() as Tile;
    }

    private void OnAnimationComplete()
    {
        if (_ownerTile != null)
        {
            _ownerTile.OnAnimationComplete();
        }
    }
}

public static class Vector3Helper
{
    public static Vector3 ModifyX(Vector3 v, float x)
    {
        v.x = x;
        return v;
    }

    public static Vector3 ModifyY(Vector3 v, float y)
    {
        v.y = y;
        return v;
    }

    public static Vector3 ModifyZ(this Vector3 v, float z)
    {
        v.z = z;
        return v;
    }

    public static Vector3 ModifyXY(Vector3 v, float x, float y)
    {
        v.x = x;
        v.y = y;
        return v;
    }

    public static float DistanceInXYPlane(Vector3 a, Vector3 b)
    {
        // Zeroing z measures only the XY offset, so (0,0,5) to (3,4,-2) gives 5.
        a.z = 0f;
        b.z = 0f;

        return Vector3.Distance(a, b);
    }
}
