/*
 * Bundles a Transform, an AnimationCurve and two floats, copied by value as a struct.
 */
using UnityEngine;

public struct CurveInfo
{
	public Transform tranObj;
	public AnimationCurve curveObj;
	public float delayObj;
	public float timeObj;
}
