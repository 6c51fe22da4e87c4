/*
 * Resolves matches on a match-three board. Each merge entry point destroys matched tiles, may turn
 * one tile into a special type, adds combo score and shows a floating score, then schedules a
 * deferred drop pass. That pass is chained through ScheduledTaskManager: some frames, then a
 * WaitUntil predicate that polls shared lists or queues, then more frames, after which the columns
 * run DropEvaluate and TileGameManager.MergePostCheck is called. The shared lists and queues are
 * reset by each new merge, so a predicate sees whatever the latest merge set up. Queued
 * destructions (five-merge, leftovers, bombs) are walked one tile per scheduled step by methods
 * that reschedule themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TileMerge
{
	/// <summary>
	/// Filled only by UpdateColumnList; the deferred drop passes iterate this list.
	/// </summary>
	private List<Column> _columns;
	public List<Column> columns{
		get{
			return _columns;
		}
	}
	/// <summary>
	/// Tiles whose destroying flag the wait predicates poll; each merge clears it first, so only
	/// the latest merge's tiles are awaited.
	/// </summary>
	public List<TileBehaviour> tilesToBeDestroied;
	public Queue<TileBehaviour> convertedTiles;
	/// <summary>
	/// True while MergeLeftoverSpecial or ConvertLeftMoveToBomb is running; each resets it in its
	/// final callback.
	/// </summary>
	public bool merging = false;
	public ShowScore showScore;

	/// <summary>
	/// Each predicate delegate is built once here and reused by every WaitUntil call. The score
	/// values are read from ConfigContext.Instance, so the config must be loaded before this object
	/// is made.
	/// </summary>
	public TileMerge(){
		_columns = new List<Column>();
		tilesToBeDestroied = new List<TileBehaviour>();
		convertedTiles = new Queue<TileBehaviour>();
		showScore = new ShowScore();
		_waitForDestroyToBeDoneDele = new UntilTaskPredicate(WaitForDestroyToBeDone);
		_waitForDestroyFiveDele = new UntilTaskPredicate(WaitForDestroyFive);
		_waitForLeftOverDele = new UntilTaskPredicate(WaitForDestroyLeftOver);
		_waitForBombedDele = new UntilTaskPredicate(WaitForDestroyBomb);
		_waitForFramesDele = new UntilTaskPredicate(WaitForFrames);
		_scoreTemplate = new FloatScoreData();

		// Defaults for every floating score; each merge clones this template, and all merges
		// except MatchThree raise sizeFactor to 1.02.
		_scoreTemplate.sizeFactor = 0.95f;
		_scoreTemplate.floatSpeed = 0.5f;
		_scoreTemplate.fadeInTime = 0.15f;
		_scoreTemplate.displayTime = 0.7f;
		_scoreTemplate.fadeOutTime = 0.25f;

		currentMatchedTiles = new List<Tile>();

		// Copied into int fields once, so config changes after construction are not picked up.
		_matchThreeScore = ConfigContext.Instance.configFiles.scorePoint.matchNormal;
		_matchFourScore = ConfigContext.Instance.configFiles.scorePoint.matchSpecial;
		_matchTScore = ConfigContext.Instance.configFiles.scorePoint.matchT;
		_matchFiveScore = ConfigContext.Instance.configFiles.scorePoint.matchFive;
	}

	/// <summary>
	/// Dispatches on the match type. MatchL goes through MatchT, so an L match also yields a T
	/// tile. NoMatch only logs an error and changes nothing.
	/// </summary>
	public void MergeMatch(TileMatchResult result){
		switch(result.matchType){
			case TileMatchType.MatchThree:
				MatchThree(result);
				break;
			case TileMatchType.MatchFour:
				MatchFour(result);
				break;
			case TileMatchType.MatchFive:
				MatchFive(result);
				break;
			case TileMatchType.MatchT:
				MatchT(result);
				break;
			case TileMatchType.MatchL:
				MatchT(result);
				break;
			case TileMatchType.NoMatch:
				Debug.LogError("there is no match!");
				break;
		}
	}

	public void CheckDrop()
	{
		CheckDropRoutine();
	}
	/// <summary>
	/// Raises destroyingCount before waiting and lowers it after, so MergePostCheck sees a balanced
	/// count. Only columns flagged changed are evaluated here, while the merge passes evaluate
	/// every column.
	/// </summary>
	private void CheckDropRoutine()
	{
		TileGameManager.Instance.destroyingCount++;
		ScheduledTaskManager.main.WaitUntil(_waitForDestroyToBeDoneDele).Then(() => {
			foreach (Column column in _columns) {
				if (column.changed) {
					column.DropEvaluate();
					column.changed = false;
				}
			}

			TileGameManager.Instance.destroyingCount--;
			TileGameManager.Instance.MergePostCheck();
		});
	}
	/// <summary>
	/// Coroutine that polls TileGameManager's destroying flag once per frame, then waits 0.05
	/// seconds and evaluates changed columns. It neither touches destroyingCount nor calls
	/// MergePostCheck.
	/// </summary>
	public IEnumerator SwappingCheckDrop()
	{
		while (TileGameManager.Instance.destroying) {
			yield return null;
		}

		yield return new WaitForSeconds(0.05f);

		foreach (Column column in _columns) {
			if (column.changed) {
				column.DropEvaluate();
				column.changed = false;
			}
		}
	}

	/// <summary>
	/// Distinct tiles destroyed by the latest match, not counting a converted tile; cleared at the
	/// start of the next match.
	/// </summary>
	public List<Tile> currentMatchedTiles;
	/// <summary>
	/// Plain three-match: every matched tile is destroyed and none is converted.
	/// </summary>
	private void MatchThree(TileMatchResult result){
		currentMatchedTiles.Clear();
		TileGameManager.Instance.destroyingCount++;
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("MatchNormal"));
		tilesToBeDestroied.Clear();
		containersToBeProcessed.Clear();

		// The Contains checks keep each tile once, even if it is listed twice in the result.
		foreach(Tile tile in result.matchedTiles){
			if(!tilesToBeDestroied.Contains(tile)){
				tilesToBeDestroied.Add(tile);
			}
			if(!currentMatchedTiles.Contains(tile)){
				currentMatchedTiles.Add(tile);
			}
		}

		// GetComboScore scales the configured base, and the total is raised at once, before any
		// tile is destructed.
		int _score = TileGameManager.Instance.GetComboScore(_matchThreeScore);
		TileGameManager.Instance.IncreaseScoreCount(_score);
		
		//normal match three
		TileStateData data = new TileStateData();
		// Destruct receives a zero score; the match amount is added only once, through
		// IncreaseScoreCount above.
		data.score = 0;

		FloatScoreData floatScoreData = new FloatScoreData();
		// The cloned template lets position, content and tile be set for this match alone.
		floatScoreData = _scoreTemplate.Clone();
		Vector3 worldPos = GetMeanVector3(result.matchedTiles);
		floatScoreData.position = worldPos;
		
		int _extraScore = 0;
		// Tiles already in destroy state are skipped, so they are not destructed again and their
		// extraScore is not collected. Example: a combo score of 100 and tiles carrying extraScore
		// 10 and 0 give the text "+110".
		foreach(Tile tile in result.matchedTiles){
			if(!tile.currentTile.TestDestroyState()){
				tile.Destruct(data);
				_extraScore += tile.extraScore;
				tile.extraScore = 0;
			}
		}
		
		floatScoreData.content = "+" + (_score + _extraScore).ToString();
		// Precondition: matchedTiles holds at least one tile here.
		floatScoreData.tile = result.matchedTiles[0];
		showScore.Show(floatScoreData);

		// Timing chain: wait 3 frames, then until WaitForDestroyToBeDone returns true, then 1 more
		// frame. Every column is then evaluated and its changed flag reset, and destroyingCount is
		// lowered to balance the earlier increment.
		ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
			ScheduledTaskManager.main.WaitUntil(_waitForDestroyToBeDoneDele).Then(() => {
				ScheduledTaskManager.main.WaitForFrame(1).Then(() => {
					foreach (Column column in _columns) {
						if (column.changed) {
							
						}
						column.DropEvaluate();
						column.changed = false;
					}

					TileGameManager.Instance.destroyingCount--;
					TileGameManager.Instance.MergePostCheck();
				});
			});
		});
	}

	/// <summary>
	/// Four-match: the tile at convertTileIndex is flagged isBookedForConvert and removed from the
	/// caller's matchedTiles before destruction, so it is kept and turned into a striped tile.
	/// </summary>
	private void MatchFour(TileMatchResult result){
		TileGameManager.Instance.destroyingCount++;
		currentMatchedTiles.Clear();
		tilesToBeDestroied.Clear();
		containersToBeProcessed.Clear();

		Tile tileToBeConverted = result.matchedTiles[result.convertTileIndex] as Tile;
		tileToBeConverted.isBookedForConvert = true;
		result.matchedTiles.Remove(tileToBeConverted);
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("MatchFour"));

		// A manual move picks the stripe from the tile's own moveDirection; otherwise
		// GetRandomBool picks horizontal or vertical.
		if(result.manuallyMoved){
			if(tileToBeConverted.moveDirection == MoveDirectionEnum.Horizontal)
			{
				tileToBeConverted.ConvertToSpecialHorizon();
			}else{
				tileToBeConverted.ConvertToSpecialVertical();
			}
		}else{
			if(GetRandomBool()){
				tileToBeConverted.ConvertToSpecialHorizon();
			}else{
				tileToBeConverted.ConvertToSpecialVertical();
			}
		}
		
		foreach(Tile tile in result.matchedTiles){
			if(!tilesToBeDestroied.Contains(tile)){
				tilesToBeDestroied.Add(tile);
			}
			if(!currentMatchedTiles.Contains(tile)){
				currentMatchedTiles.Add(tile);
			}
		}

		int _score = TileGameManager.Instance.GetComboScore(_matchFourScore);
		TileGameManager.Instance.IncreaseScoreCount(_score);
		
		TileStateData data = new TileStateData();
		data.score = 0;

		FloatScoreData floatScoreData = new FloatScoreData();
		floatScoreData = _scoreTemplate.Clone();
		Vector3 worldPos = GetMeanVector3(result.matchedTiles);
		floatScoreData.position = worldPos;
		
		int _extraScore = 0;
		foreach(Tile tile in result.matchedTiles){
			if(!tile.currentTile.TestDestroyState()){
				tile.Destruct(data);
				_extraScore += tile.extraScore;
				tile.extraScore = 0;
			}
		}
		
		floatScoreData.content = "+" + (_score + _extraScore).ToString();
		floatScoreData.sizeFactor = 1.02f;
		// After the converted tile is removed, at least one tile must remain for this index.
		floatScoreData.tile = result.matchedTiles[0];
		showScore.Show(floatScoreData);

		ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
			ScheduledTaskManager.main.WaitUntil(_waitForDestroyToBeDoneDele).Then(() => {
				ScheduledTaskManager.main.WaitForFrame(1).Then(() => {
					foreach (Column column in _columns) {
						if (column.changed) {
							
						}
						column.DropEvaluate();
						column.changed = false;
					}
					// The convert booking is cleared only after the drop pass has run.
					tileToBeConverted.isBookedForConvert = false;
					TileGameManager.Instance.destroyingCount--;
					TileGameManager.Instance.MergePostCheck();
				});
			});
		});
	}

	/// <summary>
	/// Used for both T and L matches: the chosen tile becomes a T tile through ConvertToT and the
	/// rest are destroyed.
	/// </summary>
	private void MatchT(TileMatchResult result){
		TileGameManager.Instance.destroyingCount++;
		currentMatchedTiles.Clear();
		tilesToBeDestroied.Clear();
		containersToBeProcessed.Clear();

		Tile tileToBeConverted = result.matchedTiles[result.convertTileIndex] as Tile;
		tileToBeConverted.isBookedForConvert = true;
		result.matchedTiles.Remove(tileToBeConverted);
		tileToBeConverted.ConvertToT();
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("MatchT"));

		foreach(Tile tile in result.matchedTiles){
			if(!tilesToBeDestroied.Contains(tile)){
				tilesToBeDestroied.Add(tile);
			}
			if(!currentMatchedTiles.Contains(tile)){
				currentMatchedTiles.Add(tile);
			}
		}

		int _score = TileGameManager.Instance.GetComboScore(_matchTScore);
		TileGameManager.Instance.IncreaseScoreCount(_score);
		
		TileStateData data = new TileStateData();
		data.score = 0;

		FloatScoreData floatScoreData = new FloatScoreData();
		floatScoreData = _scoreTemplate.Clone();
		Vector3 worldPos = GetMeanVector3(result.matchedTiles);
		floatScoreData.position = worldPos;
		
		int _extraScore = 0;
		foreach(Tile tile in result.matchedTiles){
			if(!tile.currentTile.TestDestroyState()){
				tile.Destruct(data);
				_extraScore += tile.extraScore;
				tile.extraScore = 0;
			}
		}
		
		floatScoreData.content = "+" + (_score + _extraScore).ToString();
		floatScoreData.sizeFactor = 1.02f;
		floatScoreData.tile = result.matchedTiles[0];
		showScore.Show(floatScoreData);

		ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
			ScheduledTaskManager.main.WaitUntil(_waitForDestroyToBeDoneDele).Then(() => {
				ScheduledTaskManager.main.WaitForFrame(1).Then(() => {
					foreach (Column column in _columns) {
						if (column.changed) {
							
						}
						column.DropEvaluate();
						column.changed = false;
					}

					tileToBeConverted.isBookedForConvert = false;
					TileGameManager.Instance.destroyingCount--;
					TileGameManager.Instance.MergePostCheck();
				});
			});
		});
	}

	/// <summary>
	/// Five-match: the chosen tile becomes a five tile. This method leaves containersToBeProcessed
	/// as it is, so containers left from an earlier merge still hold WaitForDestroyToBeDone at
	/// false.
	/// </summary>
	private void MatchFive(TileMatchResult result){
		TileGameManager.Instance.destroyingCount++;
		currentMatchedTiles.Clear();
		tilesToBeDestroied.Clear();
		
		int _score = TileGameManager.Instance.GetComboScore(_matchFiveScore);
		TileGameManager.Instance.IncreaseScoreCount(_score);

		TileStateData data = new TileStateData();
		data.score = 0;

		Tile tileToBeConverted = result.matchedTiles[result.convertTileIndex] as Tile;
		tileToBeConverted.isBookedForConvert = true;
		result.matchedTiles.Remove(tileToBeConverted);
		tileToBeConverted.ConvertToFive();
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("MatchFive"));

		foreach(Tile tile in result.matchedTiles){
			if(!tilesToBeDestroied.Contains(tile)){
				tilesToBeDestroied.Add(tile);
			}
			if(!currentMatchedTiles.Contains(tile)){
				currentMatchedTiles.Add(tile);
			}
		}

		FloatScoreData floatScoreData = new FloatScoreData();
		floatScoreData = _scoreTemplate.Clone();
		Vector3 worldPos = GetMeanVector3(result.matchedTiles);
		floatScoreData.position = worldPos;
		
		int _extraScore = 0;
		// Here extraScore is read before Destruct, while the other matches read it after.
		foreach(Tile tile in result.matchedTiles){
			if(!tile.currentTile.TestDestroyState()){
				_extraScore += tile.extraScore;
				tile.Destruct(data);
				tile.extraScore = 0;
			}
		}
		
		floatScoreData.content = "+" + (_score + _extraScore).ToString();
		floatScoreData.sizeFactor = 1.02f;
		floatScoreData.tile = result.matchedTiles[0];
		showScore.Show(floatScoreData);

		ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
			ScheduledTaskManager.main.WaitUntil(_waitForDestroyToBeDoneDele).Then(() => {
				// Waits 5 frames after the predicate, where the smaller matches wait 1.
				ScheduledTaskManager.main.WaitForFrame(5).Then(() => {
					foreach (Column column in _columns) {
						if (column.changed) {
							
						}
						column.DropEvaluate();
						column.changed = false;
					}

					tileToBeConverted.isBookedForConvert = false;
					TileGameManager.Instance.destroyingCount--;
					TileGameManager.Instance.MergePostCheck();
				});
			});
		});
	}


	private Tile _sourceTile;
	private Tile _switchTile;
	private DoubleSpecialMatchBase _doubleSpecialMatch;
	/// <summary>
	/// Swap of two special tiles. The pair is classified first, only the two tiles are awaited, and
	/// the source tile's own DoubleSpecialMerge carries out the combined effect.
	/// </summary>
	public void DoubleSpecialMerge(TileStateData data){
		TileGameManager.Instance.destroyingCount++;
		_sourceTile = data.sourceTile as Tile;
		_switchTile = data.switchTile as Tile;
		UpdateTileDoubleSpecialMatchType();
		tilesToBeDestroied.Clear();
		tilesToBeDestroied.Add(_sourceTile);
		tilesToBeDestroied.Add(_switchTile);
		_sourceTile.DoubleSpecialMerge(data);

		ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
			ScheduledTaskManager.main.WaitUntil(_waitForDestroyToBeDoneDele).Then(() => {
				ScheduledTaskManager.main.WaitForFrame(1).Then(() => {
					foreach (Column column in _columns) {
						if (column.changed) {
							
						}
						column.DropEvaluate();
						column.changed = false;
					}

					TileGameManager.Instance.destroyingCount--;
					TileGameManager.Instance.MergePostCheck();
				});
			});
		});
	}

	/// <summary>
	/// Symmetric table on the two tile types. Stripe with stripe gives StripeMatch, stripe with T
	/// gives CombinationCrossMatch, and T with T gives DoubleTCrossMatch. Super or MatchFive with a
	/// stripe or T gives ConvertSameColorToSpecialMatch, and two of Super or MatchFive give
	/// ClearScreenMatch. Any other pair leaves doubleSpecialType unchanged.
	/// </summary>
	private void UpdateTileDoubleSpecialMatchType(){
		if (_sourceTile.tileType == TileTypeEnum.SpecialHorizon || _sourceTile.tileType == TileTypeEnum.SpecialVertical) {
			if(_switchTile.tileType == TileTypeEnum.SpecialHorizon || _switchTile.tileType == TileTypeEnum.SpecialVertical){
				_sourceTile.doubleSpecialType = DoubleSpecialEnum.StripeMatch;
				_switchTile.doubleSpecialType = DoubleSpecialEnum.StripeMatch;
			}else if(_switchTile.tileType == TileTypeEnum.MatchT){
				_sourceTile.doubleSpecialType = DoubleSpecialEnum.CombinationCrossMatch;
				_switchTile.doubleSpecialType = DoubleSpecialEnum.CombinationCrossMatch;
			}else if(_switchTile.tileType == TileTypeEnum.Super || _switchTile.tileType == TileTypeEnum.MatchFive){
				_sourceTile.doubleSpecialType = DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
				_switchTile.doubleSpecialType = DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
			}
		}else if (_sourceTile.tileType == TileTypeEnum.MatchT) {
			if(_switchTile.tileType == TileTypeEnum.SpecialHorizon || _switchTile.tileType == TileTypeEnum.SpecialVertical){
				_sourceTile.doubleSpecialType = DoubleSpecialEnum.CombinationCrossMatch;
				_switchTile.doubleSpecialType = DoubleSpecialEnum.CombinationCrossMatch;
			}else if(_switchTile.tileType == TileTypeEnum.MatchT){
				_sourceTile.doubleSpecialType = DoubleSpecialEnum.DoubleTCrossMatch;
				_switchTile.doubleSpecialType = DoubleSpecialEnum.DoubleTCrossMatch;
			}else if(_switchTile.tileType == TileTypeEnum.Super || _switchTile.tileType == TileTypeEnum.MatchFive){
				_sourceTile.doubleSpecialType = DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
				_switchTile.doubleSpecialType = DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
			}
		}else if (_sourceTile.tileType == TileTypeEnum.Super || _sourceTile.tileType == TileTypeEnum.MatchFive) {
			if(_switchTile.tileType == TileTypeEnum.SpecialHorizon || _switchTile.tileType == TileTypeEnum.SpecialVertical){
				_sourceTile.doubleSpecialType = DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
				_switchTile.doubleSpecialType = DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
			}else if(_switchTile.tileType == TileTypeEnum.MatchT){
				_sourceTile.doubleSpecialType = DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
				_switchTile.doubleSpecialType = DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
			}else if(_switchTile.tileType == TileTypeEnum.Super || _switchTile.tileType == TileTypeEnum.MatchFive){
				_sourceTile.doubleSpecialType = DoubleSpecialEnum.ClearScreenMatch;
				_switchTile.doubleSpecialType = DoubleSpecialEnum.ClearScreenMatch;
			}
		}
	}

	private List<TileBehaviour> tilesToBeDestroiedByFive = new List<TileBehaviour>();
	/// <summary>
	/// Drained one tile per step by DestroyTilesFive; WaitForDestroyFive holds until it is empty.
	/// </summary>
	private Queue<Tile> tilesToBeDestroiedByFiveQueue = new Queue<Tile>();
	/// <summary>
	/// One data object shared by the source tile's Destruct and every queued tile's Destruct in a
	/// five-merge.
	/// </summary>
	private TileStateData _unspawnFiveData;
	private UntilTaskPredicate _waitForDestroyFiveDele;
	/// <summary>
	/// A five tile is swapped with another tile. Every eligible tile of the switch tile's element
	/// is queued, the source tile is destroyed at once with its effect, and the queued tiles are
	/// destroyed one by one. Unlike the matches, the combo score of matchNormal goes into the
	/// Destruct data. tilesToBeDestroied is left empty, so the wait depends only on the queue.
	/// </summary>
	public void MergeFive(TileBehaviour sourceTile, TileBehaviour switchTile)
	{
		TileGameManager.Instance.destroyingCount++;
		_unspawnFiveData = new TileStateData();
		_unspawnFiveData.sourceTile = sourceTile;
		_unspawnFiveData.switchTile = switchTile;
		_unspawnFiveData.targetPosition = sourceTile.GetPosition();
		
		int _score = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.matchNormal);
		
		_unspawnFiveData.score = _score;
		
		tilesToBeDestroiedByFive.Clear();
		tilesToBeDestroiedByFiveQueue.Clear();
		tilesToBeDestroied.Clear();
		
		// Eligible tiles are active, not already destroying, not of the excluded types, and
		// neither newly spawned nor newly converted.
		foreach (Tile t in TileGameManager.Instance.activeTiles) {
			if (t.gameObject.activeSelf) {
				if (!t.currentTile.TestDestroyState()) {
					if (t.tileType != TileTypeEnum.Item
						&& t.tileType != TileTypeEnum.SpiderWeb
						&& t.tileType != TileTypeEnum.MatchFive
						&& t.tileType != TileTypeEnum.QuickSand
						&& t.tileType != TileTypeEnum.TimeBomb
						&& !t.newlySpawned
						&& !t.newlyConverted){
						if (switchTile.tileElementType == t.tileElementType) {
							tilesToBeDestroiedByFive.Add(t);
							tilesToBeDestroiedByFiveQueue.Enqueue(t);
						}
					}
				}
			}
		}
		
		sourceTile.manuallyMerged = true;
		
		EffectLibrary.GetInstance().PlayFive(sourceTile.GetPosition());
		sourceTile.Destruct(_unspawnFiveData);
		
		DestroyTilesFive();
		
		ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
			ScheduledTaskManager.main.WaitUntil(_waitForDestroyFiveDele).Then(() => {
				// After the queue empties there is a further 20-frame wait before the drop pass.
				ScheduledTaskManager.main.WaitForFrame(20).Then(() => {
					foreach (Column column in _columns) {
						if (column.changed) {
							
						}
						column.DropEvaluate();
						column.changed = false;
					}
					
					TileGameManager.Instance.destroyingCount--;
					TileGameManager.Instance.MergePostCheck();
				});
			});
		});
	}
	
	/// <summary>
	/// Every 3 frames one tile is dequeued and destructed, then the method schedules itself again
	/// until the queue is empty. Each tile is checked again because it may have been destroyed
	/// since it was queued. Example: six queued tiles are dequeued over about 18 frames.
	/// </summary>
	private void DestroyTilesFive()
	{
		ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
			if (tilesToBeDestroiedByFiveQueue.Count > 0) {
				Tile tb = tilesToBeDestroiedByFiveQueue.Dequeue();
				if (tb.currentTile != null) {
					if (!tb.currentTile.TestDestroyState()){
						tb.speciallyDestroied = true;
						EffectLibrary.GetInstance().PlayFive2(_unspawnFiveData.targetPosition, tb.GetPosition());
						tb.Destruct(_unspawnFiveData);
						
					}
				}
				DestroyTilesFive();
			} 
		});
	}
	
	/// <summary>
	/// True only when no tile in tilesToBeDestroied is destroying and the five queue is empty. The
	/// count drops when the last tile is dequeued, not when its destruction ends.
	/// </summary>
	private bool WaitForDestroyFive(float elapse)
	{
		bool flag = true;
		bool tilesDestroyedFlag = true;
		bool fiveDestroyFlag = true;
		
		foreach (Tile tile in tilesToBeDestroied) {
			if (tile.destroying) {
				tilesDestroyedFlag = false;
				break;
			}
		}
		
		if (tilesToBeDestroiedByFiveQueue.Count > 0) {
			fiveDestroyFlag = false;
		} 
		
		if (!tilesDestroyedFlag || !fiveDestroyFlag) {
			flag = false;
		}
		
		return flag;
	}

	
	/// <summary>
	/// Collects every special tile on the board into tilesToBeDestroied and the leftover queue,
	/// then destroys them one per step. leftOverMerging and merging stay true until the final
	/// callback.
	/// </summary>
	public void MergeLeftoverSpecial(){
		TileGameManager.Instance.destroyingCount++;
		TileGameManager.Instance.leftOverMerging = true;
		merging = true;
		tilesToBeDestroied.Clear();
		
		foreach(Tile t in TileGameManager.Instance.activeTiles){
			if(t.tileType == TileTypeEnum.MatchFive 
			   || t.tileType == TileTypeEnum.MatchT 
			   || t.tileType == TileTypeEnum.SpecialHorizon 
			   || t.tileType == TileTypeEnum.SpecialVertical
			   || t.tileType == TileTypeEnum.Super){
				if(!tilesToBeDestroied.Contains(t)){
					tilesToBeDestroied.Add(t);
				}
				if(!leftOverTilesQueue.Contains(t)){
					leftOverTilesQueue.Enqueue(t);
				}
			}
		}
		
		DestroyLeftOverTiles();

		ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
			ScheduledTaskManager.main.WaitUntil(_waitForLeftOverDele).Then(() => {

				ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
					foreach (Column column in _columns) {
						if (column.changed) {
							
						}
						column.DropEvaluate();
						column.changed = false;
					}
					
					TileGameManager.Instance.destroyingCount--;
					TileGameManager.Instance.leftOverMerging = false;
					TileGameManager.Instance.MergePostCheck();
					merging = false;
				});
			});
		});
	}
	
	private Queue<Tile> leftOverTilesQueue = new Queue<Tile>();
	private UntilTaskPredicate _waitForLeftOverDele;
	/// <summary>
	/// Same stepping as DestroyTilesFive: 3 frames per tile, rescheduling until the queue is empty.
	/// </summary>
	private void DestroyLeftOverTiles(){

		ScheduledTaskManager.main.WaitForFrame(3).Then(() => {

			if (leftOverTilesQueue.Count > 0) {
				Tile tb = leftOverTilesQueue.Dequeue();

				// A null tile, one with no currentTile or one already destroying is skipped; the
				// walk goes on until the queue is empty.
				if(tb != null){
					if (tb.currentTile != null) {
						if (!tb.currentTile.TestDestroyState()){
							// A five or Super tile needs a target. The loop redraws at random
							// until it finds a non-null active tile whose element is not
							// TotalElements, so at least one such tile must exist.
							if(tb.tileType == TileTypeEnum.MatchFive || tb.tileType == TileTypeEnum.Super){
								int randomTargetSign = 0;
								Tile targetTile = null;
								while(targetTile == null || targetTile.tileElementType == TileElementEnum.TotalElements){
									randomTargetSign = UnityEngine.Random.Range(0,TileGameManager.Instance.activeTiles.Count);
									targetTile = TileGameManager.Instance.activeTiles[randomTargetSign];
								}
								TileStateData data = new TileStateData();
								data.sourceTile = targetTile;
								tb.Destruct(data);
							}else{
								tb.Destruct();
							}
						}
					}
				}
				DestroyLeftOverTiles();
			} 

		});
	}

	/// <summary>
	/// Same test as WaitForDestroyFive, applied to the leftover queue.
	/// </summary>
	private bool WaitForDestroyLeftOver(float elapse)
	{
		bool flag = true;
		bool tilesDestroyedFlag = true;
		bool fiveDestroyFlag = true;
		
		foreach (Tile tile in tilesToBeDestroied) {
			if (tile.destroying) {
				tilesDestroyedFlag = false;
				break;
			}
		}
		
		if (leftOverTilesQueue.Count > 0) {
			fiveDestroyFlag = false;
		} 
		
		if (!tilesDestroyedFlag || !fiveDestroyFlag) {
			flag = false;
		}
		
		return flag;
	}
	
	/// <summary>
	/// While this list is non-empty, WaitForDestroyToBeDone stays false. The three-, four- and
	/// T-match methods clear it.
	/// </summary>
	public List<TileContainerBase> containersToBeProcessed = new List<TileContainerBase>();
	/// <summary>
	/// Distinct indices into _tilesLeftPool, picked at random and used in queue order.
	/// </summary>
	private Queue<int> _randomNumList = new Queue<int>();
	private List<TileBehaviour> _tilesLeftPool = new List<TileBehaviour>();
	private int _count = 0;
	private UntilTaskPredicate _waitForBombedDele;
	private TileStateData _tmpData = new TileStateData();
	/// <summary>
	/// Turns remaining moves into bomb destructions. The pool holds Normal tiles in uncaged
	/// containers that are not destroying, sliding or dropping. The count is clamped to the pool
	/// size. Example: 5 moves and a pool of 3 give 3 picks. This method does not change
	/// destroyingCount.
	/// </summary>
	public void ConvertLeftMoveToBomb(int movesLeft)
	{
		merging = true;
		
		_count = movesLeft;
		
		TileGameManager.Instance.leftOverMerging = true;
		
		_tilesLeftPool.Clear();
		
		foreach(Tile t in TileGameManager.Instance.activeTiles){
			if((t.currentTile.TestDestroyState() || t.currentTile.TestSlideState() || t.currentTile.TestDropState())){
				
			}else{
				TileContainerBase tcb = t.GetCurrentContainer();
				if(tcb != null){
					if(!tcb.isCaged){
						if(t.tileType == TileTypeEnum.Normal){
							if(!_tilesLeftPool.Contains(t)){
								_tilesLeftPool.Add(t);
							}
						}
					}
				}
			}
		}
		
		if (_count >= _tilesLeftPool.Count) {
			_count = _tilesLeftPool.Count;
		} 
		
		_randomNumList.Clear();
		// Distinct indices are drawn by redrawing on any repeat. The clamp to the pool size leaves
		// enough unused indices for every draw to succeed.
		for (int i=0; i<_count; i++) {
			int rand = UnityEngine.Random.Range(0,_tilesLeftPool.Count);
			while (HasInt(rand, _randomNumList)) {
				rand = UnityEngine.Random.Range(0,_tilesLeftPool.Count);
			}
			_randomNumList.Enqueue(rand);
		}
		
		DestroyBombedTiles();
		
		ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
			ScheduledTaskManager.main.WaitUntil(_waitForBombedDele).Then(() => {
				ScheduledTaskManager.main.WaitForFrame(3).Then(() => {
					foreach (Column column in _columns) {
						if (column.changed) {
							
						}
						column.DropEvaluate();
						column.changed = false;
					}
					
					merging = false;
					TileGameManager.Instance.leftOverMerging = false;
					TileGameManager.Instance.MergePostCheck();
				});
			});
		});
	}
	
	
	/// <summary>
	/// One tile every 5 frames. _count is lowered and reported on each step, so 3 picks report 2, 1
	/// and then 0. Every tile gets the same reused _tmpData, scored with destroyLeftMoveTile.
	/// </summary>
	private void DestroyBombedTiles()
	{
		if (_randomNumList.Count > 0) {
			ScheduledTaskManager.main.WaitForFrame(5).Then(() => {
				
				_count--;
				TileGameManager.Instance.DecreaeLeftOverMoveCount(_count);
				int num = _randomNumList.Dequeue();
				
				Tile tb = _tilesLeftPool[num] as Tile;
				
				_tmpData.sourceTile = tb;
				_tmpData.score = ConfigContext.Instance.configFiles.scorePoint.destroyLeftMoveTile;
				
				Vector3 pos = tb.GetPosition();
				pos = new Vector3(pos.x, pos.y, -1f);
				
				tb.speciallyDestroied = true;
				tb.Destruct(_tmpData);
				
				
				DestroyBombedTiles();
			});
		}
	}
	
	/// <summary>
	/// Looks only at the index queue, not at whether the destroyed tiles have finished.
	/// </summary>
	private bool WaitForDestroyBomb(float elapse)
	{
		if (_randomNumList.Count > 0) {
			return false;
		} 
		return true;
	}
	
	/// <summary>
	/// Linear scan; true if the number appears anywhere in the queue.
	/// </summary>
	private bool HasInt(int randomNum, Queue<int> randomNumList)
	{
		bool flag = false;
		
		foreach (int i in randomNumList) {
			if (i == randomNum) {
				flag = true;
			}
		}
		
		return flag;
	}


	/// <summary>
	/// A null or empty argument leaves the previous column list in place. Otherwise the list is
	/// rebuilt from Ground containers that have a Column component, each column kept once.
	/// </summary>
	public void UpdateColumnList(List<TileContainerBase> currentContainers)
	{
		if (currentContainers != null && currentContainers.Count > 0) {
			_columns.Clear();
			foreach (TileContainerBase tcb in currentContainers) {
				if (tcb.containerType == TileContainerTypeEnum.Ground) {
					Column column = tcb.GetComponent<Column>();
					if(column != null){
						if(!_columns.Contains(column)){
							_columns.Add(column);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// False while any listed tile is still destroying or any container is still pending; true when
	/// both are clear, including when both are empty.
	/// </summary>
	private bool WaitForDestroyToBeDone(float elapse)
	{
		if (tilesToBeDestroied.Count > 0) {
			foreach (Tile tile in tilesToBeDestroied) {
				if (tile.destroying) {
					return false;
				}
			}
		}
		
		if (containersToBeProcessed.Count > 0) {
			return false;
		}
		return true;
	}
	
	private UntilTaskPredicate _waitForDestroyToBeDoneDele;
	private UntilTaskPredicate _waitForFramesDele;
	/// <summary>
	/// Counted down by OnLateUpdate and read by WaitForFrames.
	/// </summary>
	private int _framesToBeWaited;
	
	private bool WaitForFrames(float elapse)
	{
		if (_framesToBeWaited > 0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Lowers the counter by one per call and never below zero.
	/// </summary>
	public void OnLateUpdate()
	{
		if (_framesToBeWaited > 0) {
			_framesToBeWaited--;
		}
	}

	/// <summary>
	/// Arithmetic mean of the tile positions, used to place the floating score; an empty list gives
	/// Vector3.zero. Example: (0,0,0), (2,0,0) and (4,3,0) give (2,1,0).
	/// </summary>
	private Vector3 GetMeanVector3(List<TileBehaviour> tiles)
	{
		if (tiles.Count == 0) {
			return Vector3.zero;
		}

		List<Vector3> tilesPos = new List<Vector3>();
		foreach(Tile tile in tiles){
			tilesPos.Add(tile.GetPosition());
		}
		
		float _x = 0f;
		float _y = 0f;
		float _z = 0f;
		
		foreach (Vector3 pos in tilesPos) {
			_x += pos.x;
			_y += pos.y;
			_z += pos.z;
		}
		
		return new Vector3(_x/tilesPos.Count, _y/tilesPos.Count, _z/tilesPos.Count);
	}

	private int _matchThreeScore;
	private int _matchFourScore;
	private int _matchTScore;
	private int _matchFiveScore;

	private ConditionConfig _conditionConfig;

	private FloatScoreData _scoreTemplate;
	
	private bool _horizontalLeftMerging = false;
	private bool _horizontalRightMerging = false;

	private int _tileElementTypeCount;

	/// <summary>
	/// True when a float drawn from 0 to 100 is above 50, so true and false come out about equally
	/// often.
	/// </summary>
	private bool GetRandomBool()
	{
		float randFloat = UnityEngine.Random.Range(0f, 100f);
		if (randFloat > 50f) {
			return true;
		}
		return false;
	}
}
