/*
 * Static handlers that each take an ItemStateDate and apply one item's effect. The effects are
 * energy or move bonuses, a hammer hit on a board cell, turning a tile into a special kind, or
 * swapping two tiles. Board handlers work through the TileGameManager singleton and report use to
 * the UI with an ItemUseStatic that carries the item type. The hammer keeps a cached
 * ConditionConfig and a colour count in static fields between calls. The swap is split in two:
 * SwappingItemFunction starts the tweens, and OnMoveComplete finishes the turn when they end.
 */
using System;
using System.Collections.Generic;
using FunctionLib_DataStruct;
using UnityEngine;
using System.Collections;

public class ItemFunction
{
	/// <summary>
	/// Cached by the hammer's MatchFive branch. Clear drops it but leaves _tileElementTypeCount at
	/// its last value.
	/// </summary>
	static ConditionConfig _conditionConfig;
	static int _tileElementTypeCount;

	public ItemFunction ()
	{

	}
	/// <summary>
	/// Speed of the swap tween in world units per second: a distance of 1.4 takes 0.2 seconds.
	/// </summary>
	static float swappSpeed = 7f;

	public static void Clear()
	{
		_conditionConfig = null;
	}

	/// <summary>
	/// Adds 5 energy, then refreshes the lives label and reports the item to the backpack UI.
	/// </summary>
	public static void FiveMoreLifeFunction(ItemStateDate target)
	{
		GameManager.Instance().EnergySystem.AddEnergy(5);
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateLivesLabel);
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnBackpackGameItem, ItemType.FiveMoreLife);
	}

	public static void TwityNineMoreLifeFunction(ItemStateDate target)
	{
		GameManager.Instance().EnergySystem.AddEnergy(29);
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateLivesLabel);
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnBackpackGameItem, ItemType.TwityNineMoreLife);
	}

	public static void FiveMoreStepsFunction(ItemStateDate target)
	{
		int steps = 5;
		ConditionManager.Instance.AddMovesInCondition(steps);
	}

	/// <summary>
	/// With a collider mask active, a forward ray against the guide mask decides what happens. A
	/// hit only notifies the guide and destroys nothing; a miss runs the same hit as the unmasked
	/// branch. destroyingCount goes up before any destruction and comes down only after
	/// AfterMoveJudge and CheckDrop.
	/// </summary>
	public static void HammerFunction(ItemStateDate target)
	{
		if(ConditionConfig.Instance.hasColliderMask)
		{
			RaycastHit2D hit = target.tileContainerBase.rayCaster.CastRayForward(GuideManager.Instance().guideMask);
			if(hit.collider != null)
			{
				ItemUseStatic temp;
				temp = new ItemUseStatic();
				temp.itemType = ItemType.Hammer;
				NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItemGuide, temp);
			}
			else
			{
				ItemUseStatic temp;
				temp = new ItemUseStatic();
				temp.itemType = ItemType.Hammer;
				NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItem, temp);

				TileGameManager.Instance.ResetComboCount();
				TileGameManager.Instance.ResetHintCountDownTime();

				TileGameManager.Instance.destroyingCount ++;
				Vector3 position = target.tileContainerBase.GetPosition();
				position = new Vector3(position.x, position.y,-1f);
				EffectLibrary.GetInstance().Hammer(position);
				
				Tile current = target.tileContainerBase.GetCurrentTile();
				if(current != null)
				{
					// The tapped tile (Tile.UseItemFunction) moves the guide on; a second call here
					// skipped the next step.
					// A caged tile is handed to its container so the cage, not the tile, takes the
					// hit.
					if(target.tileContainerBase.isCaged)
					{
						target.tileContainerBase.OnTileDestroied(current);
					}
					else
					{
						current.speciallyDestroied = true;
						// The check keeps a tile that is already queued from being added a second
						// time.
						if (!TileGameManager.Instance.tileMerge.tilesToBeDestroied.Contains(current))
						{
							TileGameManager.Instance.tileMerge.tilesToBeDestroied.Add(current);
						}
						TileStateData tsd = new TileStateData();
						tsd.score = 0;
						// When TestDestroyState returns true, the tile is only queued and flagged,
						// not destructed here.
						if (!current.currentTile.TestDestroyState())
						{
							if (current.tileType == TileTypeEnum.MatchFive)
							{
								_conditionConfig = GameObjectUtil.FindObjectByType<ConditionConfig>();
								if (_conditionConfig != null)
								{
									// The colour count is tileElementCount + 1, replaced by 7 when
									// it is below 4 and capped at 7. Counts of 2, 5 and 10 give 7,
									// 6 and 7. Random.Range(1, 6) then picks 1 to 5, because the
									// int overload excludes its max.
									int defulatCount = 7;
									int tempCount = 0;
									tempCount = _conditionConfig.tileElementCount + 1;
									if (tempCount < 4)
									{
										tempCount = defulatCount;
									}
									else
									{
										tempCount = defulatCount > tempCount ? tempCount : defulatCount;
									}
									_tileElementTypeCount = tempCount;
								}
								TileElementEnum temType = TileElementEnum.None;
								// If no ConditionConfig is found, the count from an earlier call
								// is reused.
								int tType = UnityEngine.Random.Range(1, _tileElementTypeCount);
								temType = (TileElementEnum)tType;
								current.tileElementType = temType;
								current.isDestroiedByHammer = true;
								// Only MatchFive tiles get a random colour and a sourceTile before
								// destruction.
								tsd.sourceTile = current;
								current.Destruct(tsd);
							}
							else
							{
								if(current.tileType == TileTypeEnum.Normal)
								{
									// Only Normal tiles add a combo score; other types are
									// destroyed without one.
									int score = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.matchNormal);
									TileGameManager.Instance.IncreaseScoreCount(score);
								}
								current.isDestroiedByHammer = true;
								current.Destruct(tsd);
							}
						}
					}

				}
				else
				{
					// With no tile in the cell, the hammer acts on the cell's blockers instead.
					List<Blocker> blockers = target.tileContainerBase.GetCurrentBlockers();
					if(blockers != null)
					{
						// Hard blockers come first: the first Cage, EvilEye or stone-type blocker
						// takes the single hit. Only when none is present does the first Ice or
						// HeavyIce break, so one use breaks at most one blocker.
						bool isBuriedInterrupted = false;
						foreach(Blocker b in blockers)
						{
							if(b.blockerType == BlockerTypeEnum.Cage || b.blockerType == BlockerTypeEnum.EvilEye || b.blockerType == BlockerTypeEnum.CrackedStone || b.blockerType == BlockerTypeEnum.SpecialStone || b.blockerType == BlockerTypeEnum.Stone)
							{
								isBuriedInterrupted = true;
								b.isDestroiedByHammer = true;
								b.Destruct();
								break;
							}
						}
						if(!isBuriedInterrupted)
						{
							// The guide moves on here only on the ice path; a hit on a hard
							// blocker does not call it.
							if(ConditionConfig.Instance.hasColliderMask)
							{
								GuideManager.Instance().WaitForMatchAndGoToNextStep();
							}
							foreach(Blocker b in blockers)
							{
								if(b.blockerType == BlockerTypeEnum.HeavyIce || b.blockerType == BlockerTypeEnum.Ice)
								{
									b.isDestroiedByHammer = true;
									b.Destruct();
									break;
								}
							}
						}
					}	
					
				}
				
				// Runs after any destruction so that the move result and the falling tiles are
				// checked before destroyingCount comes down.
				TileGameManager.Instance.AfterMoveJudge();
				TileGameManager.Instance.tileMerge.CheckDrop();
				TileGameManager.Instance.destroyingCount --;
			}
		}
		else
		{
			// The same hit as the masked branch's miss path, without the ray test.
			ItemUseStatic temp;
			temp = new ItemUseStatic();
			temp.itemType = ItemType.Hammer;
			NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItem, temp);

			TileGameManager.Instance.ResetComboCount();
			TileGameManager.Instance.ResetHintCountDownTime();

			TileGameManager.Instance.destroyingCount ++;
			Vector3 position = target.tileContainerBase.GetPosition();
			position = new Vector3(position.x, position.y,-1f);
			EffectLibrary.GetInstance().Hammer(position);
			
			Tile current = target.tileContainerBase.GetCurrentTile();
			if(current != null)
			{
				if(ConditionConfig.Instance.hasColliderMask)
				{
					GuideManager.Instance().WaitForMatchAndGoToNextStep();
				}
				if(target.tileContainerBase.isCaged)
				{
					target.tileContainerBase.OnTileDestroied(current);
				}
				else
				{
					current.speciallyDestroied = true;
					if (!TileGameManager.Instance.tileMerge.tilesToBeDestroied.Contains(current))
					{
						TileGameManager.Instance.tileMerge.tilesToBeDestroied.Add(current);
					}
					TileStateData tsd = new TileStateData();
					tsd.score = 0;
					if (!current.currentTile.TestDestroyState())
					{
						if (current.tileType == TileTypeEnum.MatchFive)
						{
							_conditionConfig = GameObjectUtil.FindObjectByType<ConditionConfig>();
							if (_conditionConfig != null)
							{
								int defulatCount = 7;
								int tempCount = 0;
								tempCount = _conditionConfig.tileElementCount + 1;
								if (tempCount < 4)
								{
									tempCount = defulatCount;
								}
								else
								{
									tempCount = defulatCount > tempCount ? tempCount : defulatCount;
								}
								_tileElementTypeCount = tempCount;
							}
							TileElementEnum temType = TileElementEnum.None;
							int tType = UnityEngine.Random.Range(1, _tileElementTypeCount);
							temType = (TileElementEnum)tType;
							current.tileElementType = temType;
							current.isDestroiedByHammer = true;
							tsd.sourceTile = current;
							current.Destruct(tsd);
						}
						else
						{
							if(current.tileType == TileTypeEnum.Normal)
							{
								int score = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.matchNormal);
								TileGameManager.Instance.IncreaseScoreCount(score);
							}
							current.isDestroiedByHammer = true;
							current.Destruct(tsd);
						}
					}
				}
				
			}
			else
			{
				List<Blocker> blockers = target.tileContainerBase.GetCurrentBlockers();
				if(blockers != null)
				{
					bool isBuriedInterrupted = false;
					foreach(Blocker b in blockers)
					{
						if(b.blockerType == BlockerTypeEnum.Cage || b.blockerType == BlockerTypeEnum.EvilEye || b.blockerType == BlockerTypeEnum.CrackedStone || b.blockerType == BlockerTypeEnum.SpecialStone || b.blockerType == BlockerTypeEnum.Stone)
						{
							isBuriedInterrupted = true;
							b.isDestroiedByHammer = true;
							b.Destruct();
							break;
						}
					}
					if(!isBuriedInterrupted)
					{
						if(ConditionConfig.Instance.hasColliderMask)
						{
							GuideManager.Instance().WaitForMatchAndGoToNextStep();
						}
						foreach(Blocker b in blockers)
						{
							if(b.blockerType == BlockerTypeEnum.HeavyIce || b.blockerType == BlockerTypeEnum.Ice)
							{
								b.isDestroiedByHammer = true;
								b.Destruct();
								break;
							}
						}
					}
				}	
				
			}
			
			TileGameManager.Instance.AfterMoveJudge();
			TileGameManager.Instance.tileMerge.CheckDrop();
			TileGameManager.Instance.destroyingCount --;
		}
	}
	
	public static void HorizontalMagicStickFunction(ItemStateDate target)
	{
		Tile current = target.tileContainerBase.GetCurrentTileBesideSpawner();
		// A null tile returns before any effect or notification, the same in all three stick
		// handlers.
		if(current == null)
		{
			return;
		}
		current.convertedByItem = true;
		current.ConvertToSpecialHorizon();
		
		EffectLibrary.GetInstance().GoldenMagicStick(current.GetPosition());
		ItemUseStatic temp;
		temp = new ItemUseStatic();
		temp.itemType = ItemType.HorizontalMagicStick;
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItem, temp);
		// After the conversion, the cell is matched as if a move had ended there, and any match is
		// merged at once.
		TileMatchResult matchResult = TileGameManager.Instance.tileMatch.MatchMove(target.tileContainerBase);
		if (matchResult.matchType != TileMatchType.NoMatch)
		{
			TileGameManager.Instance.tileMerge.MergeMatch(matchResult);
		}
	}
	
	public static void VerticalMagicStickFunction(ItemStateDate target)
	{
		Tile current = target.tileContainerBase.GetCurrentTileBesideSpawner();
		if(current == null)
		{
			return;
		}
		current.convertedByItem = true;
		current.ConvertToSpecialVertical();
		
		EffectLibrary.GetInstance().GoldenMagicStick(current.GetPosition());
		ItemUseStatic temp;
		temp = new ItemUseStatic();
		temp.itemType = ItemType.VerticalMagicStick;
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItem, temp);
		TileMatchResult matchResult = TileGameManager.Instance.tileMatch.MatchMove(target.tileContainerBase);
		if (matchResult.matchType != TileMatchType.NoMatch)
		{
			TileGameManager.Instance.tileMerge.MergeMatch(matchResult);
		}
	}
	
	public static void CrossMagicStickFunction(ItemStateDate target)
	{
		Tile current = target.tileContainerBase.GetCurrentTileBesideSpawner();
		if(current == null)
		{
			return;
		}
		current.convertedByItem = true;
		current.ConvertToT();
		
		EffectLibrary.GetInstance().SliverMagicStick(current.GetPosition());
		ItemUseStatic temp;
		temp = new ItemUseStatic();
		temp.itemType = ItemType.CrossMagicStick;
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItem, temp);
		TileMatchResult matchResult = TileGameManager.Instance.tileMatch.MatchMove(target.tileContainerBase);
		if (matchResult.matchType != TileMatchType.NoMatch)
		{
			TileGameManager.Instance.tileMerge.MergeMatch(matchResult);
		}
	}
	
	public static void SwappingItemFunction(ItemStateDate target)
	{
		// Needs exactly two containers collected by TileGameManager; any other count does nothing.
		List<TileContainerBase> temp = TileGameManager.Instance.twoSwappingContainers;
		if(temp == null || temp.Count != 2)
		{
			return;
		}

		Tile tile01 = temp[0].GetCurrentTile();
		Tile tile02 = temp[1].GetCurrentTile();
		// Both tiles move -1 on z for the tween, and OnMoveComplete restores them with +1.
		tile01.transform.position = tile01.transform.position + new Vector3(0f, 0f, -1f);
		tile02.transform.position = tile02.transform.position + new Vector3(0f, 0f, -1f);
		Vector3 positionTile01 = tile01.GetPosition();
		Vector3 positionTile02 = tile02.GetPosition();

		float moveTime = Vector3.Distance(positionTile01, positionTile02)/swappSpeed;
		Hashtable ht = new Hashtable();
		ht.Add("tile01", tile01.transform);
		ht.Add("tile02", tile02.transform);
		EffectLibrary.GetInstance().SwappingItem(positionTile01, positionTile02);
		LeanTween.move(tile01.gameObject, positionTile02, moveTime);
		// Only the second tween carries the callback. Both use moveTime, so it fires when the pair
		// has arrived, with the two transforms passed in the Hashtable.
		LeanTween.move(tile02.gameObject, positionTile01, moveTime)
			.setOnComplete(OnMoveComplete)
				.setOnCompleteParam(ht);
		TileGameManager.Instance.ResetHintCountDownTime();
	}

	private static void OnMoveComplete(object hash)
	{
		Hashtable temp = hash as Hashtable;
		Transform pos1 = temp["tile01"] as Transform;
		Transform pos2 = temp["tile02"] as Transform;
		pos1.position = pos1.position + new Vector3(0f, 0f, 1f);
		pos2.position = pos2.position + new Vector3(0f, 0f, 1f);
		// Use is reported only once the tiles have landed. After MergePostCheck, the swapping drop
		// check is handed to a Task.
		ItemUseStatic temp1;
		temp1 = new ItemUseStatic();
		temp1.itemType = ItemType.SwappingItem;
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUsedGameItem, temp1);
		TileGameManager.Instance.ResetComboCount();
		TileGameManager.Instance.MergePostCheck();
		Task task = new Task(TileGameManager.Instance.tileMerge.SwappingCheckDrop(), true);
	}

	public static void EnergyBallFiveDestroyerFunction(ItemStateDate target)
	{
		List<Tile> tileList = new List<Tile>();
		// Works on a copy, so removing non-Normal tiles leaves activeTiles unchanged. i steps back
		// after each RemoveAt so that no tile is skipped.
		tileList = new List<Tile>(TileGameManager.Instance.activeTiles);
		for(int i = 0; i < tileList.Count; i ++)
		{
			if(tileList[i].tileType != TileTypeEnum.Normal)
			{
				tileList.RemoveAt(i);
				i --;
			}
		}
		// The int Random.Range excludes its max, so any index from 0 to Count-1 can be chosen.
		int ind = UnityEngine.Random.Range(0, tileList.Count);
		tileList[ind].convertedByItem = true;
		tileList[ind].ConvertToFive();
	}

	
	public static void RandomDestroyerFunction(ItemStateDate target)
	{
		List<Tile> tileList = new List<Tile>();
		tileList = new List<Tile>(TileGameManager.Instance.activeTiles);
		for(int i = 0; i < tileList.Count; i ++)
		{
			if(tileList[i].tileType != TileTypeEnum.Normal)
			{
				tileList.RemoveAt(i);
				i --;
			}
		}
		int ind = UnityEngine.Random.Range(0, tileList.Count);
		TileConvertByEnum (tileList[ind], TileTypeEnum.MatchT);
		// The first pick is removed from the candidates, so the second conversion, randomly
		// horizontal or vertical, lands on a different tile.
		tileList.RemoveAt (ind);

		List<TileTypeEnum> toTypes = new List<TileTypeEnum>();
		toTypes.Add(TileTypeEnum.SpecialHorizon);
		toTypes.Add(TileTypeEnum.SpecialVertical);
		int ind2 = UnityEngine.Random.Range(0, toTypes.Count);

		int ind3 = UnityEngine.Random.Range (0, tileList.Count);
		TileConvertByEnum (tileList[ind3], toTypes[ind2]);
	}

	private static void TileConvertByEnum(Tile _tile, TileTypeEnum _enum)
	{
		// The flag is set for every value, but only MatchT, SpecialHorizon and SpecialVertical
		// lead to a conversion.
		_tile.convertedByItem = true;
		if (_enum == TileTypeEnum.MatchT)
		{
					_tile.ConvertToT ();
		}
		else if (_enum == TileTypeEnum.SpecialHorizon)
		{
					_tile.ConvertToSpecialHorizon ();
		}
		else if (_enum == TileTypeEnum.SpecialVertical)
		{
					_tile.ConvertToSpecialVertical ();
		}
	}

	
	public static void RaiseTenPerDestroyerFunction(ItemStateDate target)
	{
		ConditionManager.Instance.RaiseScoreInCondition();
	}

	
	public static void ResurrectionInGameFunction(ItemStateDate target)
	{
		ConditionManager.Instance.AddBloodInCondition();
	}
}
