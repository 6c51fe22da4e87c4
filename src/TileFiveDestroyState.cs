using UnityEngine;
using System;

/// <summary>
/// Clears a rainbow tile: the same flow as TileTDestroyState, except that the blast clears every
/// tile of data.sourceTile's colour (the tile whose blast reached the rainbow, or the target a
/// leftover rainbow was given), and that there is no blast when the rainbow was already used by a
/// swap (MergeFive sets manuallyMerged) or by a combination. It scores destroyFive.
/// </summary>
[Serializable]
public class TileFiveDestroyState : TileBaseState
{
		private GameObject _parObj;
		private TileStateData _data;
		private int _score;

		private bool _spawnTriggered;

		private UntilTaskPredicate _waitDele;

		public TileFiveDestroyState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.TileFiveDestroyState;

				OnNeighbourDestroied(tile);
		}

		/// <summary>
		/// The data is never null here (TileFiveSpecial.GoDestroyState writes into it) and may be
		/// shared with other tiles, so its sourceTile is left as the caller set it.
		/// </summary>
		public override void OnEnter(object data)
		{
				_data = data as TileStateData;
				_parObj = _data.obj;

				_score = ConfigContext.Instance.configFiles.scorePoint.destroyFive;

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

				if(!tile.manuallyMerged && tile.doubleSpecialType == DoubleSpecialEnum.None)
					tile.DestructFive(_data);

				_waitDele = WaitDestroyDone;

				if(_currentContainer != null)
				{
					_currentContainer.groundContainer.column.changed = true;
					_currentContainer.OnTileDestroied(tile);
				}

				_spawnTriggered = false;
		}

		/// <summary>
		/// Runs once, on the first late update after OnEnter; the tile goes back to the pool when
		/// its blast has finished.
		/// </summary>
		public override void OnLateUpdate()
		{
			if(!_spawnTriggered)
			{
				TriggerToSpawn();
				_spawnTriggered = true;

				if(_currentContainer != null)
				{
					_currentContainer.containerState = TileContainerStateEnum.Unfilled;
					_currentContainer.SetJustDestroiedMarkOn(4);
				}

				if(_parObj)
					ObjectPoolManager.Unspawn(_parObj);

				tile.Hide();

				int i = TileGameManager.Instance.GetComboScore(_score);
				TileGameManager.Instance.IncreaseScoreCount(i);
				TileGameManager.totalTileDestroyCount++;
				effect.PlayTileDestroy(tile.GetPosition());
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
