/*
 * Every frame, in the editor as well, writes renderQueue onto the shared material, which changes
 * it for every renderer using that material.
 */
using UnityEngine;


[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour {

	public int renderQueue = 4000;

	void Update ()
	{
		if( renderer != null && renderer.sharedMaterial != null)
		{
            renderer.sharedMaterial.renderQueue = renderQueue;
		}
	
	}
}
