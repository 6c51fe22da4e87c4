using UnityEngine;
using System;

/// <summary>
/// Clears a web, as QuickSandDestroyState clears sand: the cell hears of it at once; on the first
/// late update the cell is freed and refilled, the column is marked for a drop, the web's score is
/// counted (shown over it when a blast took it) and the web goes back to the pool.
/// </summary>
[Serializable]
public class SpiderDestroyState : TileBaseState
{
	private bool _spawnTriggered;

	public SpiderDestroyState()
	{}

	public override void InitState()
	{
		base.InitState();
		stateName = StateEnum.SpiderDestroyState;
	}

	public override void OnEnter(object data)
	{
		if (_currentContainer != null)
		{
			_currentContainer.haveStockTile = false;
			_currentContainer.groundContainer.IncreaseDestroiedColumTileCount();
			_currentContainer.OnTileDestroied(null);
		}
		if (TileGameManager.Instance.activeTiles.Contains(tile))
		{
			TileGameManager.Instance.activeTiles.Remove(tile);
		}
		tile.Mute(true);
		_spawnTriggered = false;
	}

	public override void OnLateUpdate()
	{
		if (_spawnTriggered)
		{
			return;
		}
		_spawnTriggered = true;
		if (_currentContainer != null)
		{
			// Cleared before the refill, or the column would still count as capped here.
			_currentContainer.isSpidered = false;
			TriggerToSpawnAll();
			_currentContainer.containerState = TileContainerStateEnum.Unfilled;
			_currentContainer.SetJustDestroiedMarkOn(4);
			_currentContainer.groundContainer.column.changed = true;
			effect.Spider(_currentContainer.GetPosition());
		}
		TileGameManager.totalTileDestroyCount++;
		int score = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroySpiderWeb);
		TileGameManager.Instance.IncreaseScoreCount(score);
		if (tile.speciallyDestroied)
		{
			showScore.Show(GetScoreData(score.ToString()));
			tile.speciallyDestroied = false;
		}
		UnspawnMe();
	}
}
