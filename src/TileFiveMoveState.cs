using UnityEngine;
using System;

/// <summary>
/// The player's swap of a rainbow tile, on the dragged rainbow. The neighbour in the drag's direction
/// is sent to its switch state while the rainbow moves to its cell. When both have arrived: a
/// special neighbour makes a combination (a stripe or T turns the rainbow's colour into its own
/// kind, another rainbow clears the screen), a coloured neighbour has every tile of its colour
/// cleared (MergeFive); both count as a move. Any other neighbour slides back with the rainbow.
/// </summary>
[Serializable]
public class TileFiveMoveState : TileBaseState
{
		private Tile _partner;

		private Vector3 _originalPosition;

		private Vector3 _targetPosition;

		private float _tileSwapSpeed = 0.15f;

		private DoubleSpecialEnum _doubleSpecialType;

		private bool _moving;

		public TileFiveMoveState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.TileFiveMoveState;
		}

		public override void OnEnter(object data)
		{
				_moving = false;
				_partner = null;

				MoveDirectionEnum direction;
				TileContainerBase partnerContainer = TileMoveState.GetPartnerContainer(_currentContainer, data as TileStateData, out direction);
				Tile partner = partnerContainer != null ? partnerContainer.GetCurrentTileBesideSpawner() : null;

				if(_currentContainer == null || tile.isBlocked || !CanSwapWith(partnerContainer, partner))
				{
					tile.GoStationaryState();
					return;
				}

				_partner = partner;
				_moving = true;
				TileGameManager.Instance.inMoveState = true;
				TileGameManager.Instance.isTileMoveing = true;

				tile.moveDirection = direction;
				_partner.moveDirection = direction;
				tile.matchResult = new TileMatchResult();
				_partner.matchResult = new TileMatchResult();

				// Set before the neighbour's switch state looks at it.
				_doubleSpecialType = DoubleSpecialEnum.None;
				if(_partner.tileType == TileTypeEnum.SpecialHorizon || _partner.tileType == TileTypeEnum.SpecialVertical
				   || _partner.tileType == TileTypeEnum.MatchT)
					_doubleSpecialType = DoubleSpecialEnum.ConvertSameColorToSpecialMatch;
				else if(_partner.tileType == TileTypeEnum.MatchFive || _partner.tileType == TileTypeEnum.Super)
					_doubleSpecialType = DoubleSpecialEnum.ClearScreenMatch;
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

		private void OnMoveComplete()
		{
				if(!_moving || ownerStateMachine.currentState != this)
					return;

				_transform.position = _targetPosition;
				if(_partner.currentTile != null && !_partner.currentTile.TestDestroyState())
					_partner.GetTransform().position = _originalPosition;

				_currentContainer = GetCurrentContainer();
				tile.currentContainer = _currentContainer;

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

				if(HasColour(_partner))
				{
					CountMove();
					EndMove();
					tile.GoStationaryState();
					manager.tileMerge.MergeFive(tile, _partner);
					return;
				}

				NotifyUtil.SendNotifyToHamster("WrongMove", null);
				NotifyUtil.SendNotifyToEnemy("WrongMove", null);
				LeanTween.cancel(tile.gameObject);
				LeanTween.move(tile.gameObject, _originalPosition, _tileSwapSpeed).setEase(LeanTweenType.easeInOutExpo).setOnComplete(OnSlideBackComplete);
		}

		private void OnSlideBackComplete()
		{
				if(ownerStateMachine.currentState != this)
					return;

				EndMove();
				tile.GoStationaryState();
		}

		/// <summary>
		/// Whichever of the two is left waiting in its swap states once the combination has begun is
		/// settled, so the board can become still.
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
		/// Spawners and the blocker tiles stay where they are.
		/// </summary>
		private bool CanSwapWith(TileContainerBase container, Tile partner)
		{
				return container != null
					&& container.containerType == TileContainerTypeEnum.Normal
					&& !container.isCaged && !container.isObstacle && !container.isSpidered
					&& partner != null && partner.currentTile != null
					&& partner.currentTile.TestStationaryState()
					&& !partner.isBlocked
					&& partner.tileType != TileTypeEnum.Spawner
					&& partner.tileType != TileTypeEnum.SpiderWeb
					&& partner.tileType != TileTypeEnum.QuickSand
					&& partner.tileType != TileTypeEnum.ColorStar
					&& partner.tileType != TileTypeEnum.DoubleObstacle;
		}

		private bool HasColour(Tile t)
		{
				if(t.tileType == TileTypeEnum.Item)
					return false;
				TileElementEnum element = t.tileElementType;
				return element == TileElementEnum.TileFire || element == TileElementEnum.TileFlower
					|| element == TileElementEnum.TileMashroom || element == TileElementEnum.TileSun
					|| element == TileElementEnum.TileTree || element == TileElementEnum.TileWater;
		}

		public override void OnExit()
		{
				EndMove();
		}
}
