/*
 * Handles a super match. The constructor flags the owner newlyConverted, and MergeNeighbours
 * destructs the unflagged row and column partners. It then adds the configured matchSuper score
 * and one item count for the owner's itemType.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchSuper : MatchBase
{
	private Tile _ownerTile;
	public MatchSuper(Tile tile) : base (tile)
	{
		_ownerTile = tile;
		_ownerTile.newlyConverted = true;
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
				// As in the other match types, only partners not
				// flagged newlyConverted are destructed here.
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
			
		// This score is added as configured, without the GetComboScore scaling that MatchFive
		// applies.
		int _scorePoint = ConfigContext.Instance.configFiles.scorePoint.matchSuper;
		TileGameManager.Instance.IncreaseScoreCount(_scorePoint);
		TileGameManager.Instance.IncreaseItemCount(_ownerTile.itemType);
	}
		
	public override void SetMatchType(MatchTypeEnum matchType)
	{
	}
}
