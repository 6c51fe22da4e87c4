/*
 * Abstract contract for match handlers; the constructor ignores its tile, leaving subclasses to
 * store it.
 */
using UnityEngine;

public abstract class MatchBase
{
	public MatchTypeEnum matchType;
	public GameObject effect;

	public TileContainerBase _currentContainer;
	protected MatchBase(Tile tile)
	{

	}

	public abstract void MergeNeighbours();

	public abstract void SetMatchType(MatchTypeEnum matchType);
}
