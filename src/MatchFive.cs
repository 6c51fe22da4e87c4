/*
 * Handles a five-tile match. The constructor flags the owner tile newlyConverted, so
 * MergeNeighbours destructs only the unflagged row and column partners. It then adds the
 * combo-scaled matchFive score and one item count for the owner's itemType.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchFive : MatchBase
{
	private Tile _ownerTile;
	public MatchFive(Tile tile) : base (tile)
	{
		_ownerTile = tile;
		_ownerTile.newlyConverted = true;
	}

	public override void MergeNeighbours()
	{
		// One TileStateData instance is shared by every Destruct call in this merge.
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
			
		int _scorePoint = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.matchFive);

		TileGameManager.Instance.IncreaseScoreCount(_scorePoint);
		TileGameManager.Instance.IncreaseItemCount(_ownerTile.itemType);
	}
		
	public override void SetMatchType(MatchTypeEnum matchType)
	{
	}
}
