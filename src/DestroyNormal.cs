/*
 * A destroy behavior whose Destroy always throws NotSupportedException.
 */
using UnityEngine;

public class DestroyNormal : DestroyBase {
	public DestroyNormal() {}

	public override void Destroy (TileBehaviour sourceTile)
	{
		throw new System.NotSupportedException();
	}
}
