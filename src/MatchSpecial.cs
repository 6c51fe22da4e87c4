/*
 * Handles a match that turns its owner into a special tile. The constructor counts the owner's
 * item, flags it newlyConverted and converts it at once. MergeNeighbours later destructs the
 * unflagged row and column partners and adds the matchSpecial score without GetComboScore.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchSpecial : MatchBase
{
	private Tile _ownerTile;
	public MatchSpecial(Tile tile) : base(tile)
	{
		_ownerTile = tile;
		ConvertMe();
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
		int _scorePoint = ConfigContext.Instance.configFiles.scorePoint.matchSpecial;

		TileGameManager.Instance.IncreaseScoreCount(_scorePoint);
	}

	private void ConvertMe()
	{
		TileGameManager.Instance.IncreaseItemCount(_ownerTile.itemType);
		_ownerTile.newlyConverted= true;
		// Any moveDirection other than Horizontal or Vertical falls through to the random pick
		// below.
		if (_ownerTile.moveDirection == MoveDirectionEnum.Horizontal)
		{
			_ownerTile.ConvertToSpecialHorizon();
		}
		else if (_ownerTile.moveDirection == MoveDirectionEnum.Vertical)
		{
			_ownerTile.ConvertToSpecialVertical();
		}
		else
		{
			// The int overload of Random.Range excludes 101, so rand is 0..100: 51..100 (50 of 101
			// values) gives horizontal and 0..50 (51 values) gives vertical.
			float rand = UnityEngine.Random.Range (0, 101);
			var isH = rand > 50? true:false;
			if (isH)
			{
				_ownerTile.ConvertToSpecialHorizon();
			}
			else
			{
				_ownerTile.ConvertToSpecialVertical();
			}
		}
	}		

	public override void SetMatchType(MatchTypeEnum matchType)
	{
	}
}
