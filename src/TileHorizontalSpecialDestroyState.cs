/*
 * Destroys a horizontal stripe special in two passes. OnEnter frees its cell, adds the tile to
 * tilesToBeDestroied, drops it from activeTiles and, for a lone stripe, fires DestructHorizontal.
 * The first late update after that triggers the refill, marks the cell unfilled, hides the tile
 * and adds the combo score and item counts. It then waits until the tile stops destroying before
 * returning it to the pool.
 */
using UnityEngine;
using System;

[Serializable]
public class TileHorizontalSpecialDestroyState : TileBaseState
{
		private GameObject _parObj;
		private TileStateData _data;
		private int _score;
	
		/// <summary>
		/// Cleared by UnspawnTileRoutine on every entry, so the refill and scoring in OnLateUpdate
		/// run once per destroy.
		/// </summary>
		private bool _spawnTriggered;
	
	
		private UntilTaskPredicate _waitDele;
	public TileHorizontalSpecialDestroyState()
		{}

		public override void InitState()
		{
				base.InitState();	
			
				stateName = StateEnum.TileHorizontalSpecialDestroyState;
			
				
				
				 OnNeighbourDestroied(tile);
		}


		public override void OnEnter(object data)
		{
			
				
				if(data != null)
				{
						_data = data as TileStateData;
						_parObj = _data.obj;
				}
				
				_score = ConfigContext.Instance.configFiles.scorePoint.destroySpecial;

				
				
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
				// The row blast fires only when no combination is pending; with doubleSpecialType
				// set, DestructHorizontal is skipped.
				if(tile.doubleSpecialType == DoubleSpecialEnum.None)
				tile.DestructHorizontal(_data);
				
				_waitDele = WaitDestroyDone;

				UnspawnTileRoutine();
		}
		

		
		private void UnspawnTileRoutine()
		{
			if(_currentContainer != null)
			{
				
				_currentContainer.groundContainer.column.changed = true;
				_currentContainer.OnTileDestroied(tile);
			}
			
			_spawnTriggered = false;
		}
	

	
		public override void OnLateUpdate()
		{
			if(!_spawnTriggered)
			{
				TriggerToSpawn();
				_spawnTriggered = true;
				if(_currentContainer!=null)
				{
					_currentContainer.containerState = TileContainerStateEnum.Unfilled;
					
				}

				
				if(_currentContainer!=null)
					_currentContainer.SetJustDestroiedMarkOn(4);
				
				if(_parObj)
					ObjectPoolManager.Unspawn(_parObj);
				
				tile.Hide();
				
				
				int i = TileGameManager.Instance.GetComboScore(_data.score);
				
				TileGameManager.Instance.IncreaseScoreCount(i);
				TileGameManager.Instance.IncreaseItemCount(tile.itemType);
				TileGameManager.Instance.IncreaseItemCount(ItemTypeEnum.MatchSpecial);
			TileGameManager.totalTileDestroyCount++;
				effect.PlayTileDestroy(tile.GetPosition());
				// Back to the pool only once WaitDestroyDone sees tile.destroying turn false, so
				// the tile is not unspawned while its destroy is still running.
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
