/*
 * Turns every normal tile of one color into a special tile, then destroys those tiles one at a
 * time. The color comes from the switched tile when this tile is a MatchFive, and from this tile
 * otherwise. A T partner gives T tiles, and a line partner gives a random horizontal or vertical
 * special for each tile. After both swapped tiles are destroyed, DestroyConvertedTiles drains the
 * queue at one tile every two frames and then sets _unspawnDone. Three frames after the merge, a
 * WaitUntil starts polling that flag and clears the busy flags once it is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class ConvertSameColorToSpecialMatch : DoubleSpecialMatchBase {
	/// <summary>
	/// The merge fills this queue and DestroyConvertedTiles drains it. Each queued tile's container
	/// is also on the process list until its turn comes.
	/// </summary>
	private Queue<Tile> _tilesToBeConvert = new Queue<Tile>();
	private TileStateData _unspawnData;
	private TileElementEnum testElementType;
	private TileTypeEnum targetMatchType;
	private bool _unspawnDone;
	private UntilTaskPredicate _waitUnspawnDoneDele;

	public ConvertSameColorToSpecialMatch(Tile tile) {
		_tile = tile;
		_waitUnspawnDoneDele = WaitDestroyDone;
		Init();
		_currentContainer = _tile.GetCurrentContainer ();
	}

	public override void DoubleSpecialMerge(TileStateData data) {
		_unspawnData = data;
		TileGameManager.Instance.isDoubleSpecial = true;
		_tile.destroying = true;
		_unspawnDone = false;

		TileBehaviour sourceTile = data.sourceTile;
		TileBehaviour switchTile = data.switchTile;
		data.score = ConfigContext.Instance.configFiles.scorePoint.matchNormal;

		// A MatchFive takes its color from the tile it was swapped with. Any other tile type uses
		// its own color.
		if(_tile.tileType == TileTypeEnum.MatchFive) {
			foreach(Tile t in TileGameManager.Instance.activeTiles) {
				if(t.tileType == TileTypeEnum.Normal && t.tileElementType == switchTile.tileElementType) {
					_tilesToBeConvert.Enqueue(t);
					AddContainterToProcessList(t.GetCurrentContainer());
				}
			}
		}
		else {
			foreach(Tile t in TileGameManager.Instance.activeTiles) {
				if(t.tileType == TileTypeEnum.Normal && t.tileElementType == _tile.tileElementType) {
					_tilesToBeConvert.Enqueue(t);
					AddContainterToProcessList(t.GetCurrentContainer());
				}
			}
		}

		// If a MatchFive partner is neither a T nor a line special, nothing is converted or scored
		// here. The queued tiles are still destroyed below.
		if(_tile.tileType == TileTypeEnum.MatchFive) {
			if(switchTile.tileType == TileTypeEnum.MatchT) {
				foreach(Tile t in _tilesToBeConvert) {
					if(!t.currentTile.TestDestroyState()) {
						t.convertedByItem = true;
						t.convertedByFive = true;
						t.ConvertToT();
					}
				}
				TileGameManager.Instance.IncreaseItemCount(ItemTypeEnum.MatchTAndFive);
				int comboPoint = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroyTAndFive);
				TileGameManager.Instance.IncreaseScoreCount(comboPoint);
			}
			else if(switchTile.tileType == TileTypeEnum.SpecialHorizon || switchTile.tileType == TileTypeEnum.SpecialVertical) {
				foreach(Tile t in _tilesToBeConvert) {
					// The integer Random.Range excludes its upper bound, so values run from 0 to
					// 100. Values 51 to 100 give horizontal, a chance of 50/101, and values 0 to
					// 50 give vertical, a chance of 51/101.
					int randomV = Random.Range(0, 101);
					bool horizonOrVertical = randomV > 50 ? true : false;
					if(horizonOrVertical == true) {
						if(!t.currentTile.TestDestroyState()) {
							t.convertedByItem = true;
							t.ConvertToSpecialHorizon();
						}
					}
					else {
						if(!t.currentTile.TestDestroyState()) {
							t.convertedByItem = true;
							t.ConvertToSpecialVertical();
						}
					}
				}
				TileGameManager.Instance.IncreaseItemCount(ItemTypeEnum.MatchSpecialAndFive);
				int comboPoint = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroySpecialAndFive);
				TileGameManager.Instance.IncreaseScoreCount(comboPoint);
			}
		}
		else if(_tile.tileType == TileTypeEnum.MatchT) {
			foreach(Tile t in _tilesToBeConvert) {
				if(!t.currentTile.TestDestroyState()) {
					t.convertedByItem = true;
					t.convertedByFive = true;
					t.ConvertToT();
				}
			}
			TileGameManager.Instance.IncreaseItemCount(ItemTypeEnum.MatchTAndFive);
			int comboPoint = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroyTAndFive);
			TileGameManager.Instance.IncreaseScoreCount(comboPoint);
		}
		else if(_tile.tileType == TileTypeEnum.SpecialHorizon || _tile.tileType == TileTypeEnum.SpecialVertical) {
			foreach(Tile t in _tilesToBeConvert) {
				int randomV = Random.Range(0, 101);
				bool horizonOrVertical = randomV > 50 ? true : false;
				if(horizonOrVertical == true) {
					if(!t.currentTile.TestDestroyState()) {
						t.convertedByItem = true;
						t.ConvertToSpecialHorizon();
					}
				}
				else {
					if(!t.currentTile.TestDestroyState()) {
						t.convertedByItem = true;
						t.ConvertToSpecialVertical();
					}
				}
			}
			TileGameManager.Instance.IncreaseItemCount(ItemTypeEnum.MatchSpecialAndFive);
			int comboPoint = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroySpecialAndFive);
			TileGameManager.Instance.IncreaseScoreCount(comboPoint);
		}
		// Each swapped tile is destroyed only if it still has a currentTile and is not already
		// being destroyed.
		if(sourceTile != null && sourceTile.currentTile != null && !sourceTile.currentTile.TestDestroyState()) {
			sourceTile.Destruct(data);
		}
		if(switchTile != null && switchTile.currentTile != null && !switchTile.currentTile.TestDestroyState()) {
			switchTile.Destruct(data);
		}
		DestroyConvertedTiles();
		// DestroyConvertedTiles waits two frames before its first dequeue, so Peek still sees the
		// first queued tile here, after its conversion.
		if(_tilesToBeConvert.Count > 0) {
			testElementType = _tilesToBeConvert.Peek().tileElementType;
			targetMatchType = _tilesToBeConvert.Peek().tileType;
		}

		// The three-frame delay gives DestroyConvertedTiles time to start before the flag is
		// polled.
		ScheduledTaskManager.main.WaitForFrame (3).Then (delegate {
			ScheduledTaskManager.main.WaitUntil (_waitUnspawnDoneDele).Then (delegate {
				TileGameManager.Instance.isDoubleSpecial = false;
				_tile.destroying = false;
			});
		});
	}

	private void DestroyConvertedTiles() {
		// Each step waits two frames. For six tiles there are six destroy steps plus one empty
		// check, about 14 frames.
		ScheduledTaskManager.main.WaitForFrame (2).Then (delegate {
			if(_tilesToBeConvert.Count > 0) {
				Tile t = _tilesToBeConvert.Dequeue();
				if(t.currentTile != null && !t.currentTile.TestDestroyState()) {
					t.Destruct(_unspawnData);
				}
				// The next step is scheduled before this tile's container leaves the process list,
				// and the removal asks the tile for its container after Destruct.
				DestroyConvertedTiles();
				RemoveContainerFromProcessList(t.GetCurrentContainer());
			}
			else {
				_unspawnDone = true;
			}
		});
	}

	/// <summary>
	/// The elapsed time is ignored, so the wait ends only after the queue has been found empty.
	/// </summary>
	private bool WaitDestroyDone(float elapse) {
		return _unspawnDone;
	}
}
