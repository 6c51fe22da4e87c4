using UnityEngine;
using System;

/// <summary>
/// A rainbow tile taking the dragged tile's place. A rainbow has no colour and never matches by
/// itself: the dragged side either uses it (MergeFive or a combination, which destroy it or settle
/// it) or, when its own move matched, leaves it where it is; a swap that did nothing slides back.
/// </summary>
[Serializable]
public class TileFiveSwitchState : TileBaseState
{
		private TileStateData _data;

		private TileBehaviour _sourceTile;

		private Vector3 _originalPosition;

		private Vector3 _targetPosition;

		private float _tileSwapSpeed = 0.15f;

		public TileFiveSwitchState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.TileFiveSwitchState;
		}

		public override void OnEnter(object data)
		{
				_data = data as TileStateData;
				_tileSwapSpeed = tile.configData.tileSwapSpeed;
				_originalPosition = _transform.position;
				_targetPosition = _data.targetPosition;
				_sourceTile = _data.sourceTile;

				LeanTween.cancel(tile.gameObject);
				LeanTween.move(tile.gameObject, _targetPosition, _tileSwapSpeed).setEase(LeanTweenType.linear).setOnComplete(OnMoveComplete);
		}

		/// <summary>
		/// The dragged side decides in the frame both tweens end; this side looks one frame later.
		/// </summary>
		private void OnMoveComplete()
		{
				ScheduledTaskManager.main.WaitForFrame(1).Then(delegate{
					if(ownerStateMachine.currentState != this)
						return;
					if(_sourceTile.doubleSpecialType != DoubleSpecialEnum.None)
						return;

					if(_sourceTile.matchResult == null || _sourceTile.matchResult.matchType == TileMatchType.NoMatch)
						SlideBack();
					else
						tile.GoStationaryState();
				});
		}

		private void SlideBack()
		{
				LeanTween.cancel(tile.gameObject);
				LeanTween.move(tile.gameObject, _originalPosition, _tileSwapSpeed).setEase(LeanTweenType.easeInOutExpo).setOnComplete(OnSlideComplete);
		}

		private void OnSlideComplete()
		{
				if(ownerStateMachine.currentState != this)
					return;

				tile.isBookedForConvert = false;
				tile.GoStationaryState();
		}

		public override void OnExit()
		{}
}
