using UnityEngine;

/// <summary>
/// Put on a pooled effect that is parented to a tile, so the tile can send it back to the pool.
/// </summary>
public class UnspawnEffect : MonoBehaviour
{
	public void Unspawn()
	{
		ObjectPoolManager.Unspawn(transform);
	}
}
