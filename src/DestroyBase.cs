/*
 * Base type for destroy behaviors, which each implement Destroy for a source tile.
 */
using UnityEngine;

public abstract class DestroyBase{
	public abstract void Destroy(TileBehaviour sourceTile);
}
