/*
 * Collects the board around a tile for a double-special merge. The constructor stores the tile and
 * its container. DoubleSpecialMerge recreates the four lists and walks neighbour links up to two
 * steps from that container. It sorts the non-null Normal containers into an inner ring (the
 * centre and its eight surrounding cells) and an extern ring (the sixteen cells two steps out),
 * then gathers the matchable tiles of the usable containers in each ring.
 */
using System.Collections.Generic;
using UnityEngine;
using Group.Tool.ObjectPool;

public class MixedCrossMatch : DoubleSpecialMatchBase
{
	/// <summary>
	/// The four direct neighbours of the centre container; any may be null, and each later link is
	/// only followed from a non-null container.
	/// </summary>
	private TileContainerBase _up;
	private TileContainerBase _down;
	private TileContainerBase _left;
	private TileContainerBase _right;
	/// <summary>
	/// Diagonal cells, reached only through _up or _down: with _up null, _upLeft and _upRight are
	/// null even if _left and _right exist.
	/// </summary>
	private TileContainerBase _upLeft;
	private TileContainerBase _upRight;
	private TileContainerBase _downLeft;
	private TileContainerBase _downRight;
	/// <summary>
	/// Cells two steps straight out from the centre.
	/// </summary>
	private TileContainerBase _upper;
	private TileContainerBase _downer;
	private TileContainerBase _lefter;
	private TileContainerBase _righter;
	/// <summary>
	/// Two-step ring cells around each diagonal. The U or D cell is one further up or down and the
	/// L or R cell one further sideways. The -er cell is the corner two steps away on both axes,
	/// reached through the U or D cell.
	/// </summary>
	private TileContainerBase _upLeftU;
	private TileContainerBase _upLeftL;
	private TileContainerBase _upLefter;
	private TileContainerBase _upRightU;
	private TileContainerBase _upRightR;
	private TileContainerBase _upRighter;
	private TileContainerBase _downLeftL;
	private TileContainerBase _downLeftD;
	private TileContainerBase _downLefter;
	private TileContainerBase _downRightR;
	private TileContainerBase _downRightD;
	private TileContainerBase _downRighter;


	/// <summary>
	/// Normal containers within one step (the 3x3 block with the centre) and those exactly two
	/// steps out (the 16-cell outer ring of a 5x5 block).
	/// </summary>
	private List<TileContainerBase> _innerRing;
	private List<TileContainerBase> _externRing;

	/// <summary>
	/// Matchable tiles from those rings, each listed once per ring.
	/// </summary>
	private List<Tile> _innerRingTiles;
	private List<Tile> _externRingTiles;

	private Task _doubleSpecialMergeRoutine;

	/// <summary>
	/// The container is read once here, so later merges measure the rings from this cell even if
	/// the tile has moved.
	/// </summary>
	public MixedCrossMatch(Tile tile)
	{
		_tile = tile;
		_currentContainer = _tile.GetCurrentContainer();
	}

	private void InitLists()
	{
		_innerRing = new List<TileContainerBase>();
		_externRing = new List<TileContainerBase>();
		_innerRingTiles = new List<Tile>();
		_externRingTiles = new List<Tile>();
	}

	/// <summary>
	/// the mixed cross match
	/// </summary>
	public override void DoubleSpecialMerge(TileStateData data)
	{
		// InitLists must run first: CacheContainers fills the ring lists and
		// CacheAvailableTilesFromContainer reads them.
		InitLists();
		CacheContainers();
		CacheAvailableTilesFromContainer();
	}
		

	private void CacheContainers()
	{
		_up = _currentContainer.neighborUp;
		_down = _currentContainer.neighborDown;
		_left = _currentContainer.neighborLeft;
		_right = _currentContainer.neighborRight;
		_upLeft = _up != null ? _up.neighborLeft : null;
		_upRight = _up != null ? _up.neighborRight : null;
		_downLeft = _down != null ? _down.neighborLeft : null;
		_downRight = _down != null ? _down.neighborRight : null;


		_upper = _up != null ? _up.neighborUp : null;
		_downer = _down != null ? _down.neighborDown : null;
		_lefter = _left != null ? _left.neighborLeft : null;
		_righter = _right != null ? _right.neighborRight : null;


		_upLeftU = _upLeft != null ? _upLeft.neighborUp : null;
		_upLeftL = _upLeft != null ? _upLeft.neighborLeft : null;

		// The corner goes through _upLeftU, so it stays null when that cell is missing even if
		// _upLeftL exists.
		_upLefter = _upLeftU != null ? _upLeftU.neighborLeft : null;

		_upRightU = _upRight != null ? _upRight.neighborUp : null;
		_upRightR = _upRight != null ? _upRight.neighborRight : null;

		_upRighter = _upRightU != null ? _upRightU.neighborRight : null;

		_downLeftL = _downLeft != null ? _downLeft.neighborLeft : null;
		_downLeftD = _downLeft != null ? _downLeft.neighborDown : null;

		_downLefter = _downLeftD != null ? _downLeftD.neighborLeft : null;

		_downRightR = _downRight != null ? _downRight.neighborRight : null;
		_downRightD = _downRight != null ? _downRight.neighborDown : null;

		_downRighter = _downRightD != null ? _downRightD.neighborRight : null;

		InitContainerList();
	}

	private void InitContainerList()
	{
		_innerRing.Clear();
		// Both rings are filled counter-clockwise from the right, keeping only non-null Normal
		// containers. For example, with only _left null, _upLeft and _downLeft still join, since
		// they come through _up and _down.
		if (_currentContainer != null && _currentContainer.containerType == TileContainerTypeEnum.Normal)
		{
			_innerRing.Add(_currentContainer);
		}
		if (_right!=null && _right.containerType == TileContainerTypeEnum.Normal)
		{
			_innerRing.Add(_right);
		}
		if (_upRight!=null && _upRight.containerType == TileContainerTypeEnum.Normal)
		{
			_innerRing.Add(_upRight);
		}
		if (_up!=null && _up.containerType == TileContainerTypeEnum.Normal)
		{
			_innerRing.Add(_up);
		}
		if (_upLeft!=null && _upLeft.containerType == TileContainerTypeEnum.Normal)
		{
			_innerRing.Add(_upLeft);
		}
		if (_left!=null && _left.containerType == TileContainerTypeEnum.Normal)
		{
			_innerRing.Add(_left);
		}
		if (_downLeft!=null && _downLeft.containerType == TileContainerTypeEnum.Normal)
		{
			_innerRing.Add(_downLeft);
		}
		if (_down!=null && _down.containerType == TileContainerTypeEnum.Normal)
		{
			_innerRing.Add(_down);
		}
		if (_downRight!=null && _downRight.containerType == TileContainerTypeEnum.Normal)
		{
			_innerRing.Add(_downRight);
		}

		_externRing.Clear();
		if (_righter!=null && _righter.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_righter);
		}
		if (_upRightR!=null && _upRightR.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_upRightR);
		}
		if (_upRighter!=null && _upRighter.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_upRighter);
		}
		if (_upRightU!=null && _upRightU.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_upRightU);
		}
		if (_upper!=null && _upper.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_upper);
		}
		if (_upLeftU!=null && _upLeftU.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_upLeftU);
		}
		if (_upLefter!=null && _upLefter.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_upLefter);
		}
		if (_upLeftL!=null && _upLeftL.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_upLeftL);
		}
		if (_lefter!=null && _lefter.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_lefter);
		}
		if (_downLeftL!=null && _downLeftL.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_downLeftL);
		}
		if (_downLefter!=null && _downLefter.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_downLefter);
		}
		if (_downLeftD!=null && _downLeftD.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_downLeftD);
		}
		if (_downer!=null && _downer.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_downer);
		}
		if (_downRightD!=null && _downRightD.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_downRightD);
		}
		if (_downRighter!=null && _downRighter.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_downRighter);
		}
		if (_downRightR!=null && _downRightR.containerType == TileContainerTypeEnum.Normal)
		{
			_externRing.Add(_downRightR);
		}

	}

	/// <summary>
	/// Keeps tiles from filled, non-obstacle Normal containers. Contains drops a tile returned by
	/// two containers of the same ring, but a tile may still appear in both ring lists.
	/// </summary>
	private void CacheAvailableTilesFromContainer()
	{
		_innerRingTiles.Clear();
		_externRingTiles.Clear();
		foreach (TileContainerBase c in _innerRing)
		{
			if (!c.isObstacle && c.containerType == TileContainerTypeEnum.Normal && c.containerState == TileContainerStateEnum.Filled)
			{
				Tile t = c.GetCurrentMatchableTile();
				if (t != null && !_innerRingTiles.Contains(t))
				{
					_innerRingTiles.Add(t);
				}
			}
		}

		foreach (TileContainerBase c in _externRing)
		{
			if (!c.isObstacle && c.containerType == TileContainerTypeEnum.Normal && c.containerState == TileContainerStateEnum.Filled)
			{
				Tile t = c.GetCurrentMatchableTile();
				if (t != null && !_externRingTiles.Contains(t))
				{
					_externRingTiles.Add(t);
				}
			}
		}
	}
}
