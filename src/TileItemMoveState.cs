using UnityEngine;
using System;

/// <summary>
/// The player's swap started on an item. The item changes places with the neighbour in the drag's
/// direction, which takes the item's place in its switch state. An item never matches, so the swap
/// stands only when the neighbour matches at its new cell: it counts as a move and the neighbour
/// merges its match. Otherwise both slide back.
/// </summary>
[Serializable]
public class TileItemMoveState : TileBaseState
{
		private Tile _partner;

		private Vector3 _originalPosition;

		private Vector3 _targetPosition;

		private float _tileSwapSpeed = 0.15f;

		private bool _moving;

		public TileItemMoveState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.TileItemMoveState;
		}

		public override void OnEnter(object data)
		{
				_moving = false;
				_partner = GetPartner(data as TileStateData);
				if(_partner == null)
				{
					tile.GoStationaryState();
					return;
				}

				_moving = true;
				TileGameManager.Instance.inMoveState = true;
				TileGameManager.Instance.isTileMoveing = true;

				tile.doubleSpecialType = DoubleSpecialEnum.None;
				tile.matchResult = new TileMatchResult();
				_partner.matchResult = new TileMatchResult();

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
		/// The neighbour's tween ends together with this one; it reads its match one frame later.
		/// </summary>
		private void OnMoveComplete()
		{
				if(!_moving || ownerStateMachine.currentState != this)
					return;

				_transform.position = _targetPosition;
				_partner.GetTransform().position = _originalPosition;

				TileContainerBase partnerContainer = _partner.GetCurrentContainer();
				if(partnerContainer != null)
					_partner.matchResult = TileGameManager.Instance.tileMatch.MatchMove(partnerContainer);

				if(_partner.matchResult.matchType != TileMatchType.NoMatch)
				{
					TileGameManager.Instance.IncreaseMoveCount(1);
					if(ConditionConfig.Instance != null && ConditionConfig.Instance.hasColliderMask && GuideManager.Instance() != null)
						GuideManager.Instance().WaitForMatchAndGoToNextStep();
					EndMove();
					tile.GoStationaryState();
				}
				else
				{
					NotifyUtil.SendNotifyToHamster("WrongMove", null);
					NotifyUtil.SendNotifyToEnemy("WrongMove", null);
					LeanTween.cancel(tile.gameObject);
					LeanTween.move(tile.gameObject, _originalPosition, _tileSwapSpeed).setEase(LeanTweenType.easeInOutExpo).setOnComplete(OnSlideBackComplete);
				}
		}

		private void OnSlideBackComplete()
		{
				if(ownerStateMachine.currentState != this)
					return;

				EndMove();
				tile.GoStationaryState();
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
		/// The still, swappable tile on the neighbouring cell in the drag's direction (the larger axis
		/// of the finger's movement when the gesture names none), or null.
		/// </summary>
		private Tile GetPartner(TileStateData data)
		{
				if(data == null || data.gesture == null || _currentContainer == null || tile.isBlocked)
					return null;

				Vector2 delta = data.gesture.deltaPosition;
				EasyTouch.SwipeType swipe = data.gesture.swipe;
				TileContainerBase container = null;
				if(swipe == EasyTouch.SwipeType.Left || (swipe == EasyTouch.SwipeType.None && Mathf.Abs(delta.x) > Mathf.Abs(delta.y) && delta.x < 0))
					container = _currentContainer.neighborLeft;
				else if(swipe == EasyTouch.SwipeType.Right || (swipe == EasyTouch.SwipeType.None && Mathf.Abs(delta.x) > Mathf.Abs(delta.y)))
					container = _currentContainer.neighborRight;
				else if(swipe == EasyTouch.SwipeType.Up || (swipe == EasyTouch.SwipeType.None && delta.y > 0))
					container = _currentContainer.neighborUp;
				else if(swipe == EasyTouch.SwipeType.Down || (swipe == EasyTouch.SwipeType.None && delta.y < 0))
					container = _currentContainer.neighborDown;

				if(container == null || container.containerType != TileContainerTypeEnum.Normal
				   || container.isCaged || container.isObstacle || container.isSpidered)
					return null;

				Tile partner = container.GetCurrentTileBesideSpawner();
				if(partner == null || partner.currentTile == null || !partner.currentTile.TestStationaryState() || partner.isBlocked)
					return null;
				if(partner.tileType == TileTypeEnum.Spawner || partner.tileType == TileTypeEnum.SpiderWeb || partner.tileType == TileTypeEnum.QuickSand
				   || partner.tileType == TileTypeEnum.ColorStar || partner.tileType == TileTypeEnum.DoubleObstacle)
					return null;
				return partner;
		}

		public override void OnExit()
		{
				EndMove();
		}
}
