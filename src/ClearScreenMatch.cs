/*
 * Clears the board one row at a time after a double special merge. DoubleSpecialMerge queues every
 * row held by the game manager, counts the item and combo score, then marks the manager and tile
 * busy and starts DestroyRows. DestroyRows handles one row per 0.05-second step and schedules
 * itself again until the queue is empty, then sets _destroyingRowDone. The WaitUntil predicate
 * polls that flag and clears both busy flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ClearScreenMatch : DoubleSpecialMatchBase {
	private List<Tile> _tilesToBeDestruct;		//Tiles to be destroyed.
	private Queue<ContainerRow> _rows;
	public ClearScreenMatch(Tile tile){
		_tile = tile;
		_tilesToBeDestruct = new List<Tile>();
		_rows = new Queue<ContainerRow>();
		Init();
	}
	
	TileStateData _unspawnData;

	bool _destroyingRowDone;
	UntilTaskPredicate _waitDestroyDele;

	public override void DoubleSpecialMerge(TileStateData data) {
		_destroyingRowDone = false;
		_waitDestroyDele = WaitDestroyToBeDone;
		// Rows are added to the existing queue in the order the manager's list holds them, and
		// that order is the order of destruction.
		foreach (ContainerRow row in TileGameManager.Instance.containerRowList) {
			_rows.Enqueue(row);
		}
		_unspawnData = data;
		TileGameManager.Instance.IncreaseItemCount(ItemTypeEnum.MatchTwoFive);
		int comboPoint = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroyTwoFive);
		TileGameManager.Instance.IncreaseScoreCount(comboPoint);
		DoubleSpecialMergeRoutine(data);
	}

	private void DoubleSpecialMergeRoutine(TileStateData data) {
		TileGameManager.Instance.isDoubleSpecial = true;
		_tile.destroying = true;
		
		data.score = ConfigContext.Instance.configFiles.scorePoint.matchNormal;
		DestroyRows ();

		ScheduledTaskManager.main.WaitUntil (_waitDestroyDele).Then (delegate {
			TileGameManager.Instance.isDoubleSpecial = false;
			_tile.destroying = false;
		});
	}

	private void DestroyRows() {
		// Each call waits 0.05 s before taking a row, and the empty check costs one more step.
		// Eight rows therefore finish in nine steps, about 0.45 s.
		ScheduledTaskManager.main.WaitFor (0.05f).Then (delegate {
			if(_rows.Count > 0) {
				ContainerRow row = _rows.Dequeue();
				foreach(TileContainerBase currentContainer in row.rowContainers) {
				    Tile spawnedTile = currentContainer.GetCurrentTileBesideSpawner();     //There may some tiles are going to spawn.
					// Spider webs, items, quicksand, color stars and tiles already in their
					// destroy state are left alone. Null tiles and tiles with no currentTile are
					// skipped as well.
					if(spawnedTile != null && spawnedTile.currentTile != null
						&& spawnedTile.tileType != TileTypeEnum.SpiderWeb && spawnedTile.tileType != TileTypeEnum.Item
						&& spawnedTile.tileType != TileTypeEnum.QuickSand
						&& spawnedTile.tileType != TileTypeEnum.ColorStar
						&& !spawnedTile.currentTile.TestDestroyState()) {
						// Caged and newly spawned tiles are still destructed but are not marked
						// speciallyDestroied.
						if(!currentContainer.isCaged && !spawnedTile.newlySpawned) {
							spawnedTile.speciallyDestroied = true;
						}
						spawnedTile.Destruct(_unspawnData);
					}
				}
				DestroyRows();
			}
			else {
				_destroyingRowDone = true;
			}
		});
	}

	/// <summary>
	/// The elapsed time is ignored, so the wait ends only when the last row step has run.
	/// </summary>
	private bool WaitDestroyToBeDone(float elapse) {
		return _destroyingRowDone;
	}
	
}
