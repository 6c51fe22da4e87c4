/*
 * Extension methods that change one world-space coordinate of a Transform, rebuilding its position
 * from the other two current components and assigning the whole Vector3 back.
 */
using UnityEngine;

public static class TransformEx 
{

	public static void SetX (this Transform trans, float x)
	{
		trans.position = new Vector3 (x, trans.position.y, trans.position.z);
	}

	public static void SetY (this Transform trans, float y)
	{
		trans.position = new Vector3 (trans.position.x, y, trans.position.z);
	}

	public static void SetZ (this Transform trans, float z)
	{
		trans.position = new Vector3 (trans.position.x, trans.position.y, z);
	}
}
