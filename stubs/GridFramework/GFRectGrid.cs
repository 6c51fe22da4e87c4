// Stand-in for Grid Framework's rectangular grid (GFGrid/GFRectGrid): grid coordinates to world points, relative to the object's position.
using UnityEngine;

public abstract class GFGrid : MonoBehaviour
{
    public abstract Vector3 GridToWorld(Vector3 gridPoint);
}

public class GFRectGrid : GFGrid
{
    // World size of one cell along each axis.
    public Vector3 spacing = new Vector3(1f, 1f, 1f);

    // Grid point (x, y, z) -> origin + (x * spacing.x, y * spacing.y, z * spacing.z); the origin is this object's world position.
    public override Vector3 GridToWorld(Vector3 gridPoint)
    {
        Vector3 origin = transform.position;
        return new Vector3(origin.x + gridPoint.x * spacing.x, origin.y + gridPoint.y * spacing.y, origin.z + gridPoint.z * spacing.z);
    }
}
