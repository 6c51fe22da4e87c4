/*
 * Holds the shared machinery for effects where two special tiles combine. It computes probe points
 * around a tile's container, destroys the tile or blocker found in given containers, and edits the
 * shared containersToBeProcessed list on TileGameManager.Instance.tileMerge. Subclasses override
 * DoubleSpecialMerge and call these helpers. Init fills the layer masks. _tile and
 * _currentContainer must be assigned before InitRayPosition or any KillTiles*Leftover call,
 * because those read them without null checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoubleSpecialMatchBase
{
	/// <summary>
	/// Raycast layer for tile containers, set by Init.
	/// </summary>
	protected int _cLayerMask;
	/// <summary>
	/// Raycast layer for tiles, set by Init.
	/// </summary>
	protected int _tLayerMask;
	protected Vector3 _rightOffset;
	protected Vector3 _rightRayCastPoint; 
	protected Vector3 _leftOffset;
	protected Vector3 _leftRayCastPoint;
	protected Vector3 _upOffset;
	protected Vector3 _upRayCastPoint;
	protected Vector3 _downOffset;
	protected Vector3 _downRayCastPoint;
	protected Vector3 _leftDownRayCastPoint;
	protected Vector3 _rightDownRayCastPoint;
	protected Vector3 _leftUpRayCastPoint;
	protected Vector3 _rightUpRayCastPoint;
	protected Tile _tile;
	protected TileContainerBase _currentContainer;
	protected EffectLibrary effect;

	public DoubleSpecialMatchBase ()
	{

	}

	public Tile tile {
		get {
			return _tile;
		}
		set {
			_tile = value;
		}
	}
	
	/// <summary>
	/// Empty in the base class; subclasses supply the actual merge behaviour.
	/// </summary>
	public virtual void DoubleSpecialMerge(TileStateData data)
	{

	}

	protected virtual void Init()
	{
		_cLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.TileContainer);
		_tLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.Tile);

	}

	protected void InitRayPosition()
	{
		// Edge points sit 0.05 beyond half the container size, so they land just outside the
		// tile's own container. For a container 1 unit wide, the right offset is x = 0.55. The
		// four diagonal points below use no margin and fall exactly on the container corners.
		_rightOffset = new Vector3(_currentContainer.GetContainerSize().x * 0.5f + 0.05f, 0,0);
		_rightRayCastPoint = _tile.GetTransform().position + _rightOffset;

		_leftOffset = new Vector3( -_currentContainer.GetContainerSize().x * 0.5f - 0.05f, 0,0);
		_leftRayCastPoint = _tile.GetTransform().position + _leftOffset;

		_upOffset = new Vector3(0, _currentContainer.GetContainerSize().y * 0.5f + 0.05f, 0);
		_upRayCastPoint = _tile.GetTransform().position + _upOffset;

		_downOffset = new Vector3(0, -_currentContainer.GetContainerSize().y * 0.5f - 0.05f, 0);
		_downRayCastPoint = _tile.GetTransform().position + _downOffset;

		Vector3 leftDownOffset = new Vector3(-_currentContainer.GetContainerSize().x * 0.5f, -_currentContainer.GetContainerSize().y * 0.5f, 0);
		_leftDownRayCastPoint = _tile.GetTransform().position + leftDownOffset;

		Vector3 rightDownOffset = new Vector3(_currentContainer.GetContainerSize().x * 0.5f, -_currentContainer.GetContainerSize().y * 0.5f, 0);
		_rightDownRayCastPoint = _tile.GetTransform().position + rightDownOffset;

		Vector3 leftUpOffset = new Vector3(-_currentContainer.GetContainerSize().x * 0.5f, _currentContainer.GetContainerSize().y * 0.5f, 0);
		_leftUpRayCastPoint = _tile.GetTransform().position + leftUpOffset;

		Vector3 rightUpOffset = new Vector3(_currentContainer.GetContainerSize().x * 0.5f, _currentContainer.GetContainerSize().y * 0.5f, 0);
		_rightUpRayCastPoint = _tile.GetTransform().position + rightUpOffset;
	}

	/// <summary>
	/// Compares by reference against the current match list and returns false when that list is
	/// empty.
	/// </summary>
	private bool IsMatchedTile(TileBehaviour testTile)
	{
		bool isContained = false;

		if(TileGameManager.Instance.tileMerge.currentMatchedTiles.Count > 0)
		{
			foreach(TileBehaviour t in TileGameManager.Instance.tileMerge.currentMatchedTiles)
			{
				if(testTile == t)
				{
					isContained = true;
					break;
				}
			}
		}


		return isContained;
	}
	/// <summary>
	/// canRemove starts true and becomes false only when a SpiderWeb tile is destructed, so a null
	/// container, an empty container or a skipped tile all return true. If there is no tile, or the
	/// tile is blocked, at most one blocker is destroyed, chosen in priority order: cage, then
	/// stone, then ice.
	/// </summary>
	public bool ProcessDestroyByContainer(TileContainerBase container, TileStateData data)
	{
		bool canRemove = true;
		if(container != null)
		{
			Tile t = container.GetCurrentTile();
			if( t != null && !t.isBlocked)
			{	
					// A SpiderWeb is destructed only if it is not already in its destroy state. It
					// is flagged speciallyDestroied unless it is newly spawned or newly converted.
					if(t.tileType == TileTypeEnum.SpiderWeb)
					{
						if(!t.currentTile.TestDestroyState())
						{
							if(!t.newlySpawned && !t.newlyConverted)
							{
								t.speciallyDestroied = true;
							}
							t.Destruct(data);
							canRemove = false;
						}
					}
					else if(!t.newlyConverted && t.tileType != TileTypeEnum.Item && !t.newlyConverted &&  !t.currentTile.TestDestroyState())
					{
						// A newly spawned tile, or one in the current match list, is still
						// destructed but without the speciallyDestroied flag.
						if(!t.newlySpawned && !IsMatchedTile(t))
						{
							t.speciallyDestroied = true;
						}
						t.Destruct(data);
						canRemove = true;
					}
				
			} 
			else 
			{
				List<Blocker> blockers = container.GetCurrentBlockers();
				if( blockers != null && blockers.Count > 0)
				{
					Blocker cagedBlocker = HasCage(blockers);
				
					if( cagedBlocker != null)
					{
						cagedBlocker.speciallyDestroied = true;
						cagedBlocker.Destruct();
						canRemove = true;
					}
					else
					{
						Blocker stoneBlocker = HasStone(blockers);
					
						if(stoneBlocker != null)
						{
							stoneBlocker.speciallyDestroied = true;
							stoneBlocker.Destruct();
							canRemove = true;
						}
						else
						{
							Blocker iceBlocker = HasIce(blockers);
						
							if(iceBlocker != null)
							{
								iceBlocker.speciallyDestroied = true;
								iceBlocker.Destruct();
								canRemove = true;
							}
						}
					}
				}
			}
		}
		
		return canRemove;
	}

	/// <summary>
	/// Returns the first Stone, CrackedStone or SpecialStone in list order, or null if there is
	/// none.
	/// </summary>
	private Blocker HasStone( List<Blocker> blockers)
	{
		Blocker retVal = null;
		foreach( Blocker c in blockers)
		{
			if( c.blockerType == BlockerTypeEnum.CrackedStone || c.blockerType == BlockerTypeEnum.Stone || c.blockerType == BlockerTypeEnum.SpecialStone)
			{
				retVal = c;
				break;
			}
		}
		return retVal;
	}
	/// <summary>
	/// Returns the first Cage in list order, or null.
	/// </summary>
	private Blocker HasCage( List<Blocker> blockers)
	{
		Blocker retVal = null;
		foreach( Blocker c in blockers)
		{
			if( c.blockerType == BlockerTypeEnum.Cage)
			{
				retVal = c;
				break;
			}
		}
		return retVal;
	}
	/// <summary>
	/// Returns the first Ice or HeavyIce in list order, or null.
	/// </summary>
	private Blocker HasIce( List<Blocker> blockers)
	{
		Blocker retVal = null;
		foreach( Blocker c in blockers)
		{
			if( c.blockerType == BlockerTypeEnum.Ice || c.blockerType == BlockerTypeEnum.HeavyIce)
			{
				retVal = c;
				break;
			}
		}
		return retVal;
	}

	/// <summary>
	/// The Contains check keeps each container in the shared list at most once.
	/// </summary>
	protected void AddContainterToProcessList(TileContainerBase cToBeAdded)
	{
		if(!TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(cToBeAdded))
		{
			TileGameManager.Instance.tileMerge.containersToBeProcessed.Add(cToBeAdded);
		}
	}

	protected void RemoveContainerFromProcessList(TileContainerBase cToBeAdded)
	{
		if(TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(cToBeAdded))
		{
			TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(cToBeAdded);
		}
	}

	/// <summary>
	/// Works through the list in order and skips entries that evaluate false. Unlike
	/// ProcessDestroyByContainer, it reads the container's matchable tile and never touches ice
	/// blockers.
	/// </summary>
	protected void ProcessContainers(List<TileContainerBase> containers, TileStateData data)
	{
		foreach(TileContainerBase c in containers)
		{
			if(c)
			{
				Tile tile = c.GetCurrentMatchableTile();
				if(tile != null)
				{
					if(!tile.isBlocked)
					{
						if(tile.tileType == TileTypeEnum.SpiderWeb)
						{
							tile.Destruct(data);
							// Destroying a SpiderWeb ends the whole loop, so the containers after
							// it in the list are not processed.
							break;
						}
                        // A tile is destructed only if it is stationary, not newly converted, not
                        // an Item, not the effect's own _tile and not booked for conversion.
                        if (!tile.newlyConverted && tile.tileType != TileTypeEnum.Item && tile != _tile && !tile.isBookedForConvert && tile.currentTile != null && tile.currentTile.TestStationaryState())
                        {
                            tile.Destruct(data);
                        }
					}
				}
				else
				{
					List<Blocker> blockers = c.GetCurrentBlockers();
					if(blockers != null && blockers.Count > 0)
					{

						// Only the first cage or stone in list order is destroyed. Stones get the
						// speciallyDestroied flag here, while cages do not.
						foreach( Blocker b in blockers)
						{
							if( b.blockerType == BlockerTypeEnum.Cage)
							{
								b.Destruct();
								break;
							}
							else if( b.blockerType == BlockerTypeEnum.Stone || 
							        b.blockerType == BlockerTypeEnum.CrackedStone ||
							        b.blockerType == BlockerTypeEnum.SpecialStone )
							{
								b.speciallyDestroied = true;
								
								b.Destruct();
								
								break;
							}
						}
					}
					
				}
			} 
		}
	}

	/// <summary>
	/// Drops every container in _currentContainer.leftContainers from the shared process list. The
	/// seven methods that follow do the same for the other directional lists, so a subclass can
	/// take a whole line out of later processing.
	/// </summary>
	protected void KillTilesLeftLeftover()
	{
		foreach(TileContainerBase c in _currentContainer.leftContainers)
		{
			if(TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(c))
			{
				TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(c);
			}
		}
	}
	/// <summary>
	/// Same removal, using rightContainers.
	/// </summary>
	protected void KillTilesRightLeftover()
	{
		foreach(TileContainerBase c in _currentContainer.rightContainers)
		{
			if(TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(c))
			{
				TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(c);
			}
		}
	}
	/// <summary>
	/// Same removal, using upwardContainers.
	/// </summary>
	protected void KillTilesUpLeftover()
	{
		foreach(TileContainerBase c in _currentContainer.upwardContainers)
		{
			if(TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(c))
			{
				TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(c);
			}
		}
	}
	/// <summary>
	/// Same removal, using downwardContainers.
	/// </summary>
	protected void KillTilesDownLeftover()
	{
		foreach(TileContainerBase c in _currentContainer.downwardContainers)
		{
			if(TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(c))
			{
				TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(c);
			}
		}
	}
	/// <summary>
	/// Same removal, using leftUpContainers.
	/// </summary>
	protected void KillTilesLeftUpLeftover()
	{
		foreach(TileContainerBase c in _currentContainer.leftUpContainers)
		{
			if(TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(c))
			{
				TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(c);
			}
		}
	}
	/// <summary>
	/// Same removal, using rightUpContainers.
	/// </summary>
	protected void KillTilesRighUpLeftover()
	{
		foreach(TileContainerBase c in _currentContainer.rightUpContainers)
		{
			if(TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(c))
			{
				TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(c);
			}
		}
	}
	/// <summary>
	/// Same removal, using leftDownContainers.
	/// </summary>
	protected void KillTilesLeftDownLeftover()
	{
		foreach(TileContainerBase c in _currentContainer.leftDownContainers)
		{
			if(TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(c))
			{
				TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(c);
			}
		}
	}
	/// <summary>
	/// Same removal, using rightDownContainers.
	/// </summary>
	protected void KillTilesRightDownLeftover()
	{
		foreach(TileContainerBase c in _currentContainer.rightDownContainers)
		{
			if(TileGameManager.Instance.tileMerge.containersToBeProcessed.Contains(c))
			{
				TileGameManager.Instance.tileMerge.containersToBeProcessed.Remove(c);
			}
		}
	}

}
