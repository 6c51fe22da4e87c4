/*
 * Handles a plain match: MergeNeighbours destructs each unflagged row and column partner, then the
 * owner tile last, and adds no score or item count.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchNormal : MatchBase
{
	private Tile _ownerTile;

	public MatchNormal(Tile tile) : base (tile)
	{
		_ownerTile = tile;
	}
	public override void MergeNeighbours()
	{
		TileStateData data = new TileStateData();
		List<Tile> _rows = _ownerTile.matchableTilesRow;
		if (_rows!=null && _rows.Count > 0)
		{ 
			foreach (Tile tile in _rows)
			{ 
				if (!tile.newlyConverted)
				{
						tile.Destruct(data);
				}
			}
		}

		List<Tile> _Cols = _ownerTile.matchableTilesCol;
		if (_Cols != null && _Cols.Count > 0)
		{
			foreach (Tile tile in _Cols)
			{ 
				if (!tile.newlyConverted)
				{
						tile.Destruct(data);
				}
			}
		}	
		// The constructor leaves newlyConverted alone, so the owner is destructed here unless
		// something else has flagged it.
		if (!_ownerTile.newlyConverted)
		{
				_ownerTile.Destruct(data);
		}
	}

	public override void SetMatchType(MatchTypeEnum matchType)
	{
	}
}			
