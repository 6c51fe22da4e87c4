/*
 * Exposes six inspector-set animation curves and a child ExceptionTran through a static instance
 * that Awake assigns.
 */
using UnityEngine;

public class CurveLibrary : MonoBehaviour {
	public static CurveLibrary Instance = null;	
	public AnimationCurve curve01;
	public AnimationCurve curve02;
	public AnimationCurve curve03;
	public AnimationCurve curve04;
	public AnimationCurve curve05;
	public AnimationCurve curve06;	
	public ExceptionTran exceptionTran;
	
	// Use this for initialization
	void Awake () {		
		init();
		// GetComponentInChildren also checks this object itself and returns null when none is
		// found.
		exceptionTran = transform.GetComponentInChildren<ExceptionTran>();
	}
	private void init()
	{
		Instance = this;
	}
}
