/*
 * Moves a tile to its swap partner's position with a tween, then decides what follows: merge a
 * match, rest, or slide back to where it started. OnEnter needs a TileStateData carrying
 * targetPosition and sourceTile. The start position is recorded before the tween so that SlideBack
 * can return to it.
 */
using UnityEngine;
using System;


[Serializable]
public class TileSwitchState : TileBaseState
{
		private float _tileSlideDelay;
	
		private TileStateData _data;
	
		private TileBehaviour _sourceTile;
	
		private float _speed = 1.7F;
		private bool _isDraging;
		private Vector3 _originalPosition;

		private Vector3 _targetPosition;

		
		private float _tileSwapSpeed = 0.15f;
	
		public TileSwitchState()
		{}

		public override void InitState()
		{
				base.InitState();	
			
				stateName = StateEnum.SwitchState;
		}
		
		

		public override void OnEnter(object data)
		{
			_data = data as TileStateData;
			_tileSwapSpeed = tile.configData.tileSwapSpeed;
			_tileSlideDelay = tile.configData.tileSlideDelay;
			SetTilePositions();
				_targetPosition = _data.targetPosition;	
				 _sourceTile = _data.sourceTile;	
				_isDraging = true;
				MoveTile();
		}
		
		private void MoveTile()
		{
			// Cancelling first keeps any earlier tween on the object from competing with this one.
			LeanTween.cancel(tile.gameObject);
			LeanTween.move(tile.gameObject, _targetPosition, _tileSwapSpeed).setEase(LeanTweenType.linear).setOnComplete(OnMoveComplete);
		}

		/// <summary>
		/// Match checks run one frame after the move ends, so the match results for both tiles are
		/// up to date. A tile that a blast cleared in that frame is left to its destroy state.
		/// </summary>
		private void OnMoveComplete()
		{
    		OnMoveCompleteAction();
			
		}
		
		
		private void OnMoveCompleteAction()
		{
				ScheduledTaskManager.main.WaitForFrame(1).Then(delegate{
				// If the state changed during the waited frame, this callback does nothing.
				if(ownerStateMachine.currentState != this)
					return;
		
	     // Only a source tile without a double special is handled here; otherwise the tile stays
	     // in this state.
	     if(_sourceTile.doubleSpecialType == DoubleSpecialEnum.None)
		{
			// With a MatchFive source, this tile merges only when the source was newly converted
			// and this tile has a match; in every other case it just rests.
			if(_sourceTile.tileType == TileTypeEnum.MatchFive)
			{
				if(_sourceTile.newlyConverted)
					{
						if(tile.matchResult != null && tile.matchResult.matchType != TileMatchType.NoMatch)
						   TileGameManager.Instance.tileMerge.MergeMatch(tile.matchResult);
						else
						{
							tile.GoStationaryState();
						}
					}
				else
				{
					tile.GoStationaryState();
				}
				
			}else
			{
				// When this tile has no match, the swap is undone if the source is an item or also
				// has no match. If only the source matched, this tile rests.
				if(tile.matchResult == null || tile.matchResult.matchType == TileMatchType.NoMatch)
				{
					if(_sourceTile.tileType == TileTypeEnum.Item)
					{
							SlideBack();
					}else
					{
							if(_sourceTile.matchResult == null || _sourceTile.matchResult.matchType == TileMatchType.NoMatch)
							{
								SlideBack();
							}else
							{
								tile.GoStationaryState();
							}
					}
				}else
				{
						TileGameManager.Instance.tileMerge.MergeMatch(tile.matchResult);
				}
			}
		}
			});
		}
		
		private void SetTilePositions()
		{
			_originalPosition = _transform.position;
		}
		
		private void SlideBack()
{
			LeanTween.cancel(tile.gameObject);
			LeanTween.move(tile.gameObject, _originalPosition, _tileSwapSpeed).setEase(LeanTweenType.easeInOutExpo).setOnComplete(OnSlideComplete);
}

		private void OnSlideComplete()
		{
			// The convert booking is cleared once the undone swap finishes, just before the tile
			// rests.
			tile.isBookedForConvert = false;
			tile.GoStationaryState();
			
			
		}

		public override void OnExit()
		{			
		 _isDraging = false;
		}
}
