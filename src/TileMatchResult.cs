using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One match: its shape and direction, the matched tiles, and the index of the tile that becomes
/// the special.
/// </summary>
public class TileMatchResult
{
	public TileMatchType matchType;
	public TileMatchDirection direction;
	public int convertTileIndex;
	public bool manuallyMoved;
	public List<TileBehaviour> matchedTiles;

	public TileMatchResult()
	{
		matchType = TileMatchType.NoMatch;
		matchedTiles = new List<TileBehaviour>();
	}
}
