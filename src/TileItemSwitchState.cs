using UnityEngine;
using System;

/// <summary>
/// An item taking the place of the tile that the player swapped with it. One frame after both have
/// arrived the swap's result is known: the item stays when the swapped tile matched (it merges its
/// own match), otherwise it slides back.
/// </summary>
[Serializable]
public class TileItemSwitchState : TileBaseState
{
		private TileBehaviour _sourceTile;

		private Vector3 _originalPosition;

		private float _tileSwapSpeed = 0.15f;

		public TileItemSwitchState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.TileItemSwitchState;
		}

		public override void OnEnter(object data)
		{
				TileStateData stateData = data as TileStateData;
				_tileSwapSpeed = tile.configData.tileSwapSpeed;
				_originalPosition = _transform.position;
				_sourceTile = stateData.sourceTile;

				LeanTween.cancel(tile.gameObject);
				LeanTween.move(tile.gameObject, stateData.targetPosition, _tileSwapSpeed).setEase(LeanTweenType.linear).setOnComplete(OnMoveComplete);
		}

		private void OnMoveComplete()
		{
				ScheduledTaskManager.main.WaitForFrame(1).Then(delegate{
					if(ownerStateMachine.currentState != this)
						return;

					bool stands = _sourceTile.doubleSpecialType != DoubleSpecialEnum.None
						|| (_sourceTile.matchResult != null && _sourceTile.matchResult.matchType != TileMatchType.NoMatch);
					if(stands)
					{
						tile.GoStationaryState();
					}
					else
					{
						LeanTween.cancel(tile.gameObject);
						LeanTween.move(tile.gameObject, _originalPosition, _tileSwapSpeed).setEase(LeanTweenType.easeInOutExpo).setOnComplete(OnSlideComplete);
					}
				});
		}

		private void OnSlideComplete()
		{
				if(ownerStateMachine.currentState == this)
					tile.GoStationaryState();
		}
}
