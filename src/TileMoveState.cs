using UnityEngine;
using System;

/// <summary>
/// The player's swap, on the dragged tile. The drag's direction picks the neighbour, which is sent
/// to its switch state to take this tile's place while this tile moves to the neighbour's. When
/// both have arrived this side works out the result: two specials are combined, a rainbow and a
/// coloured tile clear that colour, otherwise the match of each tile at its new cell is stored in
/// its matchResult. A swap that matches or combines counts as a move and this tile's match is
/// merged (the neighbour merges its own); a swap that matches nothing slides back.
/// </summary>
[Serializable]
public class TileMoveState : TileBaseState
{
		private Tile _partner;

		private Vector3 _originalPosition;

		private Vector3 _targetPosition;

		private float _tileSwapSpeed = 0.15f;

		private DoubleSpecialEnum _doubleSpecialType;

		private bool _moving;

		public TileMoveState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.MoveState;
		}

		public override void OnEnter(object data)
		{
				_moving = false;
				_partner = null;

				MoveDirectionEnum direction;
				TileContainerBase partnerContainer = GetPartnerContainer(_currentContainer, data as TileStateData, out direction);
				Tile partner = partnerContainer != null ? partnerContainer.GetCurrentTileBesideSpawner() : null;

				if(!CanMove() || !CanSwapWith(partnerContainer, partner))
				{
					tile.GoStationaryState();
					return;
				}

				_partner = partner;
				_moving = true;
				TileGameManager.Instance.inMoveState = true;
				TileGameManager.Instance.isTileMoveing = true;

				// A four made by this swap becomes a stripe along the swap.
				tile.moveDirection = direction;
				_partner.moveDirection = direction;

				// Results of an earlier swap must not be merged again.
				tile.matchResult = new TileMatchResult();
				_partner.matchResult = new TileMatchResult();

				// Set now, before the neighbour's switch state looks at it, so that side leaves a
				// combination to this one.
				_doubleSpecialType = GetDoubleSpecialType(tile.tileType, _partner.tileType);
				tile.doubleSpecialType = _doubleSpecialType;

				_tileSwapSpeed = tile.configData.tileSwapSpeed;
				_originalPosition = _transform.position;
				_targetPosition = _partner.GetPosition();

				TileStateData switchData = new TileStateData();
				switchData.targetPosition = _originalPosition;
				switchData.sourceTile = tile;
				switchData.switchTile = _partner;
				_partner.GoSwitchState(switchData);

				LeanTween.cancel(tile.gameObject);
				LeanTween.move(tile.gameObject, _targetPosition, _tileSwapSpeed).setEase(LeanTweenType.linear).setOnComplete(OnMoveComplete);
		}

		/// <summary>
		/// Both tweens start together and take the same time, so the neighbour has arrived too; it
		/// reads the match results one frame after its own tween ends.
		/// </summary>
		private void OnMoveComplete()
		{
				if(!_moving || ownerStateMachine.currentState != this)
					return;

				_transform.position = _targetPosition;
				if(_partner.currentTile != null && !_partner.currentTile.TestDestroyState())
					_partner.GetTransform().position = _originalPosition;

				_currentContainer = GetCurrentContainer();
				tile.currentContainer = _currentContainer;
				TileContainerBase partnerContainer = _partner.GetCurrentContainer();

				TileGameManager manager = TileGameManager.Instance;

				if(_doubleSpecialType != DoubleSpecialEnum.None)
				{
					CountMove();
					EndMove();
					TileStateData mergeData = new TileStateData();
					mergeData.sourceTile = tile;
					mergeData.switchTile = _partner;
					manager.tileMerge.DoubleSpecialMerge(mergeData);
					SettleAfterCombination();
					return;
				}

				if(IsFiveMerge())
				{
					CountMove();
					EndMove();
					tile.GoStationaryState();
					manager.tileMerge.MergeFive(_partner, tile);
					return;
				}

				if(_currentContainer != null)
					tile.matchResult = manager.tileMatch.MatchMove(_currentContainer);
				if(partnerContainer != null)
					_partner.matchResult = manager.tileMatch.MatchMove(partnerContainer);

				bool mine = tile.matchResult.matchType != TileMatchType.NoMatch;
				bool theirs = _partner.matchResult.matchType != TileMatchType.NoMatch;

				if(mine || theirs)
				{
					CountMove();
					EndMove();
					if(mine)
					{
						manager.tileMerge.MergeMatch(tile.matchResult);
					}
					// Destroyed or turned into a special by the merge, or waiting while the
					// neighbour's match is merged.
					if(ownerStateMachine.currentState == this)
						tile.GoStationaryState();
				}
				else
				{
					NotifyUtil.SendNotifyToHamster("WrongMove", null);
					NotifyUtil.SendNotifyToEnemy("WrongMove", null);
					SlideBack();
				}
		}

		private void SlideBack()
		{
				LeanTween.cancel(tile.gameObject);
				LeanTween.move(tile.gameObject, _originalPosition, _tileSwapSpeed).setEase(LeanTweenType.easeInOutExpo).setOnComplete(OnSlideBackComplete);
		}

		private void OnSlideBackComplete()
		{
				if(ownerStateMachine.currentState != this)
					return;

				tile.isBookedForConvert = false;
				EndMove();
				tile.GoStationaryState();
		}

		/// <summary>
		/// A combination destroys this tile and, as its blast passes, the neighbour. Whichever is
		/// left waiting in its swap states afterwards is settled, so the board can become still.
		/// </summary>
		private void SettleAfterCombination()
		{
				if(ownerStateMachine.currentState == this)
					tile.GoStationaryState();

				Tile partner = _partner;
				ScheduledTaskManager.main.WaitForFrame(1).Then(delegate{
					if(partner.currentTile != null
					   && !partner.currentTile.TestStationaryState()
					   && !partner.currentTile.TestDestroyState()
					   && !partner.currentTile.TestDropState())
					{
						partner.GoStationaryState();
					}
				});
		}

		private void CountMove()
		{
				TileGameManager.Instance.IncreaseMoveCount(1);

				if(ConditionConfig.Instance != null && ConditionConfig.Instance.hasColliderMask && GuideManager.Instance() != null)
					GuideManager.Instance().WaitForMatchAndGoToNextStep();
		}

		private void EndMove()
		{
				if(_moving)
				{
					_moving = false;
					TileGameManager.Instance.inMoveState = false;
					TileGameManager.Instance.isTileMoveing = false;
				}
		}

		/// <summary>
		/// The neighbour in the drag's direction: the swipe direction, or the larger axis of the
		/// finger's movement when the gesture has none.
		/// </summary>
		internal static TileContainerBase GetPartnerContainer(TileContainerBase current, TileStateData data, out MoveDirectionEnum direction)
		{
				direction = MoveDirectionEnum.Horizontal;
				if(data == null || data.gesture == null || current == null)
					return null;

				EasyTouch.SwipeType swipe = data.gesture.swipe;
				if(swipe != EasyTouch.SwipeType.Left && swipe != EasyTouch.SwipeType.Right
				   && swipe != EasyTouch.SwipeType.Up && swipe != EasyTouch.SwipeType.Down)
				{
					Vector2 delta = data.gesture.deltaPosition;
					if(Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
						swipe = delta.x < 0 ? EasyTouch.SwipeType.Left : EasyTouch.SwipeType.Right;
					else if(delta.y != 0)
						swipe = delta.y < 0 ? EasyTouch.SwipeType.Down : EasyTouch.SwipeType.Up;
				}

				switch(swipe)
				{
				case EasyTouch.SwipeType.Left:
					return current.neighborLeft;
				case EasyTouch.SwipeType.Right:
					return current.neighborRight;
				case EasyTouch.SwipeType.Up:
					direction = MoveDirectionEnum.Vertical;
					return current.neighborUp;
				case EasyTouch.SwipeType.Down:
					direction = MoveDirectionEnum.Vertical;
					return current.neighborDown;
				default:
					return null;
				}
		}

		private bool CanMove()
		{
				return _currentContainer != null && !tile.isBlocked && IsSwappable(tile);
		}

		private bool CanSwapWith(TileContainerBase container, Tile partner)
		{
				return container != null
					&& container.containerType == TileContainerTypeEnum.Normal
					&& !container.isCaged && !container.isObstacle && !container.isSpidered
					&& partner != null && partner.currentTile != null
					&& partner.currentTile.TestStationaryState()
					&& !partner.isBlocked
					&& IsSwappable(partner);
		}

		/// <summary>
		/// Spawners and the blocker tiles stay where they are.
		/// </summary>
		private bool IsSwappable(Tile t)
		{
				return t.tileType != TileTypeEnum.Spawner
					&& t.tileType != TileTypeEnum.SpiderWeb
					&& t.tileType != TileTypeEnum.QuickSand
					&& t.tileType != TileTypeEnum.ColorStar
					&& t.tileType != TileTypeEnum.DoubleObstacle;
		}

		/// <summary>
		/// A rainbow swapped with a coloured, non-special tile clears that colour.
		/// </summary>
		private bool IsFiveMerge()
		{
				if(_partner.tileType != TileTypeEnum.MatchFive && _partner.tileType != TileTypeEnum.Super)
					return false;
				if(tile.tileType == TileTypeEnum.Item)
					return false;
				TileElementEnum element = tile.tileElementType;
				return element == TileElementEnum.TileFire || element == TileElementEnum.TileFlower
					|| element == TileElementEnum.TileMashroom || element == TileElementEnum.TileSun
					|| element == TileElementEnum.TileTree || element == TileElementEnum.TileWater;
		}

		/// <summary>
		/// The same pairing as TileMerge uses: stripe+stripe, stripe+T, T+T, rainbow+special and
		/// rainbow+rainbow; None for any other pair.
		/// </summary>
		private DoubleSpecialEnum GetDoubleSpecialType(TileTypeEnum a, TileTypeEnum b)
		{
				if(IsStripe(a))
				{
					if(IsStripe(b)) return DoubleSpecialEnum.StripeMatch;
					if(b == TileTypeEnum.MatchT) return DoubleSpecialEnum.CombinationCrossMatch;
					if(IsFive(b)) return DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
				}
				else if(a == TileTypeEnum.MatchT)
				{
					if(IsStripe(b)) return DoubleSpecialEnum.CombinationCrossMatch;
					if(b == TileTypeEnum.MatchT) return DoubleSpecialEnum.DoubleTCrossMatch;
					if(IsFive(b)) return DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
				}
				else if(IsFive(a))
				{
					if(IsStripe(b) || b == TileTypeEnum.MatchT) return DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
					if(IsFive(b)) return DoubleSpecialEnum.ClearScreenMatch;
				}
				return DoubleSpecialEnum.None;
		}

		private bool IsStripe(TileTypeEnum type)
		{
				return type == TileTypeEnum.SpecialHorizon || type == TileTypeEnum.SpecialVertical;
		}

		private bool IsFive(TileTypeEnum type)
		{
				return type == TileTypeEnum.MatchFive || type == TileTypeEnum.Super;
		}

		public override void OnExit()
		{
				EndMove();
		}
}
