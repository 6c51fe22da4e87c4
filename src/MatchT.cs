/*
 * Handles a T-shaped match. The constructor flags the owner newlyConverted and calls ConvertToT on
 * it. MergeNeighbours destructs the unflagged row and column partners, then adds the raw matchT
 * score and the owner's item count.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchT : MatchBase
{
	private Tile _ownerTile;
	public MatchT(Tile tile) : base (tile)
	{
		_ownerTile = tile;
		// With the flag set, the partner loops skip the owner even if it appears in its own row or
		// column list.
		_ownerTile.newlyConverted = true;
		_ownerTile.ConvertToT();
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
		int _scorePoint = ConfigContext.Instance.configFiles.scorePoint.matchT;

		TileGameManager.Instance.IncreaseScoreCount(_scorePoint);
		TileGameManager.Instance.IncreaseItemCount(_ownerTile.itemType);
	}
		
	public override void SetMatchType(MatchTypeEnum matchType)
	{
	}
}
