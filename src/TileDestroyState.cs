using UnityEngine;
using System;

/// <summary>
/// Clears an ordinary tile: the same flow as TileTDestroyState without a blast. The cell hears of
/// the destroy at once (its blockers add their score to extraScore); on the first late update the
/// cell is emptied, a new tile is asked for, the score and collect counters go up, and after
/// destroyPause the tile goes back to the pool.
/// </summary>
[Serializable]
public class TileDestroyState : TileBaseState
{
		private int _score;

		private bool _spawnTriggered;

		public TileDestroyState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.TileDestroyState;

				OnNeighbourDestroied(tile);
		}

		/// <summary>
		/// The data may be null (Destruct with no data) or shared by many tiles, so only its score is
		/// read here.
		/// </summary>
		public override void OnEnter(object data)
		{
				TileStateData stateData = data as TileStateData;
				_score = stateData != null ? stateData.score : 0;

				tile.destroying = true;

				if(_currentContainer == null)
					_currentContainer = GetCurrentContainer();

				if(_currentContainer != null)
				{
					_currentContainer.haveStockTile = false;
					if(_currentContainer.groundContainer != null)
						_currentContainer.groundContainer.IncreaseDestroiedColumTileCount();
				}

				CleanUpTargetContainer();

				tile.Mute(true);

				if(!TileGameManager.Instance.tileMerge.tilesToBeDestroied.Contains(tile))
					TileGameManager.Instance.tileMerge.tilesToBeDestroied.Add(tile);

				if(TileGameManager.Instance.activeTiles.Contains(tile))
					TileGameManager.Instance.activeTiles.Remove(tile);

				if(_currentContainer != null)
				{
					_currentContainer.OnTileDestroied(tile);
					if(_currentContainer.groundContainer != null && _currentContainer.groundContainer.column != null)
						_currentContainer.groundContainer.column.changed = true;
				}

				_spawnTriggered = false;
		}

		/// <summary>
		/// Runs once, on the first late update after OnEnter.
		/// </summary>
		public override void OnLateUpdate()
		{
			if(!_spawnTriggered)
			{
				_spawnTriggered = true;

				if(_currentContainer != null)
				{
					TriggerToSpawn();
					_currentContainer.containerState = TileContainerStateEnum.Unfilled;
					_currentContainer.SetJustDestroiedMarkOn(4);
				}

				tile.Hide();

				int score = TileGameManager.Instance.GetComboScore(_score);
				if(score > 0)
					TileGameManager.Instance.IncreaseScoreCount(score);

				// A tile cleared by a blast shows its own score, with what its blockers added.
				if(tile.speciallyDestroied && score + tile.extraScore > 0)
				{
					showScore.Show(GetScoreData((score + tile.extraScore).ToString()));
					tile.extraScore = 0;
				}

				TileGameManager.Instance.IncreaseItemCount(tile.itemType);
				TileGameManager.totalTileDestroyCount++;
				effect.PlayTileDestroy(tile.GetPosition());

				Tile destroyed = tile;
				ScheduledTaskManager.main.WaitFor(TileGameManager.Instance.configData.destroyPause).Then(delegate{
					destroyed.destroying = false;
					if(ownerStateMachine.currentState == this)
						UnspawnMe();
				});
			}
		}

		public override void OnExit()
		{
			tile.destroying = false;
		}
}
