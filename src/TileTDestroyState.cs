/*
 * Destroys a tile through DestructT in two phases. OnEnter scores the tile, removes it from the
 * active list and its container, starts DestructT and arms a one-shot flag. The next OnLateUpdate
 * triggers a refill, frees the container, hides the tile and adds score and counts. It then waits
 * until the tile stops destroying before unspawning it.
 */
using UnityEngine;
using System;

[Serializable]
public class TileTDestroyState : TileBaseState
{
		private GameObject _parObj;
		private TileStateData _data;
		private int _score;
	
		private bool _spawnTriggered;
	
		private UntilTaskPredicate _waitDele;

		public TileTDestroyState()
		{}

		public override void InitState()
		{
				base.InitState();	
			
				stateName = StateEnum.TileTDestroyState;
			
				
				OnNeighbourDestroied(tile);
		}


		public override void OnEnter(object data)
		{
				
				// A null data keeps _data from an earlier entry. On the first entry a
				// TileStateData is required, because _data.score is written right after.
				if(data != null)
				{
						_data = data as TileStateData;
						_parObj = _data.obj;
				}
				
				_score = ConfigContext.Instance.configFiles.scorePoint.destroyT;
				
				_data.score = _score;
			
				if(_currentContainer == null)
					_currentContainer = GetCurrentContainer();
			
				if(_currentContainer != null)
				{
					_currentContainer.haveStockTile = false;
					_currentContainer.groundContainer.IncreaseDestroiedColumTileCount();
				}
				

				CleanUpTargetContainer();
				
				
				tile.Mute(true);
			
				if(!TileGameManager.Instance.tileMerge.tilesToBeDestroied.Contains(tile))
					TileGameManager.Instance.tileMerge.tilesToBeDestroied.Add(tile);
				
				if(TileGameManager.Instance.activeTiles.Contains(tile))
				TileGameManager.Instance.activeTiles.Remove(tile);
				
				_data.sourceTile = tile;
				// A tile with a double special skips DestructT but still goes through the rest of
				// the teardown.
				if(tile.doubleSpecialType == DoubleSpecialEnum.None)
				tile.DestructT(_data);
					_waitDele = WaitDestroyDone;
				UnspawnTileRoutine();
		}
		
		private void UnspawnTileRoutine()
		{
			if(_currentContainer != null)
			{
				_currentContainer.OnTileDestroied(tile);
				_currentContainer.groundContainer.column.changed = true;
				
				
			}
			_spawnTriggered = false;
		}
	
	
	
		public override void OnLateUpdate()
		{
			// The flag makes this block run once per entry, on the first late update after
			// OnEnter.
			if(!_spawnTriggered)
			{
				TriggerToSpawn();
				
				
				_spawnTriggered = true;
			
				if(_currentContainer!=null)
				_currentContainer.containerState = TileContainerStateEnum.Unfilled;
				
				if(_currentContainer!=null)
					 _currentContainer.SetJustDestroiedMarkOn(4);
				
				if(_parObj)
					ObjectPoolManager.Unspawn(_parObj);
				tile.Hide();
				
				
				// The base score goes through GetComboScore before it is added.
				int i = TileGameManager.Instance.GetComboScore(_data.score);
				
				TileGameManager.Instance.IncreaseScoreCount(i);
				TileGameManager.Instance.IncreaseItemCount(tile.itemType);
				// Counts the tile's own item type and also one MatchT.
				TileGameManager.Instance.IncreaseItemCount(ItemTypeEnum.MatchT);
			TileGameManager.totalTileDestroyCount++;				
				effect.PlayTileDestroy(tile.GetPosition());
						// UnspawnMe runs only once WaitDestroyDone sees tile.destroying turn
						// false.
						ScheduledTaskManager.main.WaitUntil(_waitDele).Then(delegate{
							UnspawnMe();
					});
				
			}
		}
	    
		private bool WaitDestroyDone(float elapse)
		{
				return !tile.destroying;
		}
	
	public override void OnExit()
		{}
}
