/*
 * Wraps Physics2D.Raycast and RaycastAll behind fixed unit directions, so callers choose a
 * direction by method name instead of building vectors. Callers give the origin, length and layer
 * mask. Only the forward casts take their direction from this object's transform, and they have no
 * length limit. A single cast returns the first hit, or a result with a null collider when nothing
 * is hit.
 */
using UnityEngine;

/// <summary>
/// 2D ray helpers for tiles, blockers, containers and the game manager. CastRayForward looks
/// straight into the screen, which in 2D is a test of the point itself: it hits the colliders that
/// contain the point. The directional casts start at the given origin; the All variants return
/// every hit, nearest first.
/// </summary>
public class RayCaster : MonoBehaviour
{
	/// <summary>
	/// One over the square root of two, so the diagonal vectors have length 1 and distance is
	/// measured along the diagonal: a distance of 1.414 reaches about one unit across and one unit
	/// up.
	/// </summary>
	private const float Diagonal = 0.70710678f;

	private static readonly Vector2 _up = new Vector2(0f, 1f);
	private static readonly Vector2 _down = new Vector2(0f, -1f);
	private static readonly Vector2 _left = new Vector2(-1f, 0f);
	private static readonly Vector2 _right = new Vector2(1f, 0f);
	private static readonly Vector2 _leftUp = new Vector2(-Diagonal, Diagonal);
	private static readonly Vector2 _rightUp = new Vector2(Diagonal, Diagonal);
	private static readonly Vector2 _leftDown = new Vector2(-Diagonal, -Diagonal);
	private static readonly Vector2 _rightDown = new Vector2(Diagonal, -Diagonal);

	/// <summary>
	/// layerMask is a bit field, so 1 &lt;&lt; 8 tests layer 8 only; this overload casts from this
	/// object's own position.
	/// </summary>
	public RaycastHit2D CastRayForward(int layerMask)
	{
		return CastRayForward(transform.position, layerMask);
	}

	public RaycastHit2D CastRayForward(Vector3 origin, int layerMask)
	{
		// The Vector3 arguments are narrowed to Vector2, and Mathf.Infinity removes any length
		// limit, so only layerMask restricts which colliders count.
		return Physics2D.Raycast(origin, transform.forward, Mathf.Infinity, layerMask);
	}

	/// <summary>
	/// Same test as CastRayForward, for edit-time lookups.
	/// </summary>
	public RaycastHit2D EditorCastRayForward(int layerMask)
	{
		// Same call as CastRayForward(transform.position, layerMask), written out in full.
		return Physics2D.Raycast(transform.position, transform.forward, Mathf.Infinity, layerMask);
	}

	/// <summary>
	/// The origin's z (the sprite depth) is dropped when it is narrowed to Vector2, so only x and y
	/// place the ray.
	/// </summary>
	public RaycastHit2D CastRayUp(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.Raycast(origin, _up, distance, layerMask);
	}

	public RaycastHit2D CastRayDown(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.Raycast(origin, _down, distance, layerMask);
	}

	public RaycastHit2D CastRayLeft(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.Raycast(origin, _left, distance, layerMask);
	}

	public RaycastHit2D CastRayRight(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.Raycast(origin, _right, distance, layerMask);
	}

	public RaycastHit2D CastRayLeftUp(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.Raycast(origin, _leftUp, distance, layerMask);
	}

	public RaycastHit2D CastRayRightUp(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.Raycast(origin, _rightUp, distance, layerMask);
	}

	public RaycastHit2D CastRayLeftDown(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.Raycast(origin, _leftDown, distance, layerMask);
	}

	public RaycastHit2D CastRayRightDown(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.Raycast(origin, _rightDown, distance, layerMask);
	}

	/// <summary>
	/// Each call returns a new array, which is empty rather than null when nothing lies on the ray.
	/// </summary>
	public RaycastHit2D[] CastRayUpAll(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.RaycastAll(origin, _up, distance, layerMask);
	}

	public RaycastHit2D[] CastRayDownAll(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.RaycastAll(origin, _down, distance, layerMask);
	}

	public RaycastHit2D[] CastRayLeftAll(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.RaycastAll(origin, _left, distance, layerMask);
	}

	public RaycastHit2D[] CastRayRightAll(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.RaycastAll(origin, _right, distance, layerMask);
	}

	public RaycastHit2D[] CastRayLeftUpAll(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.RaycastAll(origin, _leftUp, distance, layerMask);
	}

	public RaycastHit2D[] CastRayRightUpAll(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.RaycastAll(origin, _rightUp, distance, layerMask);
	}

	public RaycastHit2D[] CastRayLeftDownAll(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.RaycastAll(origin, _leftDown, distance, layerMask);
	}

	public RaycastHit2D[] CastRayRightDownAll(Vector3 origin, float distance, int layerMask)
	{
		return Physics2D.RaycastAll(origin, _rightDown, distance, layerMask);
	}
}
