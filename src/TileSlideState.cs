using UnityEngine;
using System;

/// <summary>
/// Slides a tile diagonally into an empty cell that tiles cannot fall into (data.targetContainer).
/// While it slides the cell is marked slidingIn and the board counts as sliding. On arrival the
/// tile settles, the column it left is refilled and the board is checked for new matches.
/// </summary>
[Serializable]
public class TileSlideState : TileBaseState
{
		private TileContainerBase _target;
		private TileContainerBase _source;
		private float _speed;
		private float _delay;
		private float _elapsed;
		private bool _counted;

		public TileSlideState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.TileSlideState;
		}

		public override void OnEnter(object data)
		{
				TileStateData stateData = data as TileStateData;
				_target = stateData != null && stateData.targetContainer != null ? stateData.targetContainer : tile.targetContainer;
				_source = _currentContainer;

				if(_target == null)
				{
					tile.isBookedForSlide = false;
					Settle();
					return;
				}

				tile.targetContainer = _target;
				_target.slidingIn = true;
				_target.isBookedBySlide = true;
				_target.registeredTile = tile;
				_target.isBooked = true;

				if(_source != null && _source != _target)
					_source.containerState = TileContainerStateEnum.Unfilled;

				_speed = tile.configData.tileDropSpeed;
				_delay = tile.configData.tileSlideDelay;
				_elapsed = 0f;

				TileGameManager.Instance.IncreaseSlideCount();
				TileGameManager.Instance.isSliding = true;
				_counted = true;
		}

		public override void OnUpdate()
		{
				if(_target == null)
					return;

				// A short pause before the slide starts.
				if(_elapsed < _delay)
				{
					_elapsed += Time.deltaTime;
					return;
				}

				Vector3 position = _transform.position;
				Vector3 goal = _target.GetPosition();
				float dx = goal.x - position.x;
				float dy = goal.y - position.y;
				float distance = Mathf.Sqrt(dx * dx + dy * dy);
				float step = _speed * Time.deltaTime;

				if(distance <= step)
				{
					_transform.position = new Vector3(goal.x, goal.y, position.z);
					Arrive();
				}
				else
				{
					_transform.position = new Vector3(position.x + dx / distance * step, position.y + dy / distance * step, position.z);
				}
		}

		private void Arrive()
		{
				TileContainerBase source = _source;
				Release();
				tile.targetContainer = null;
				tile.isBookedForSlide = false;
				tile.newlySpawned = false;
				Settle();

				if(source != null && source.groundContainer != null && source.groundContainer.column != null)
				{
					source.groundContainer.column.changed = true;
					source.groundContainer.column.DropEvaluate();
				}
				TileGameManager.Instance.MergePostCheck();
		}

		private void Settle()
		{
				TileBaseState stationary = tile.currentTile.tileStationaryState;
				if(stationary != null)
					ownerStateMachine.GoToState(stationary, null);
				else
					tile.GoStationaryState();
		}

		/// <summary>
		/// Clears the marks on the target cell and the slide count, once.
		/// </summary>
		private void Release()
		{
				if(!_counted)
					return;
				_counted = false;

				if(_target != null)
				{
					_target.slidingIn = false;
					_target.isBookedBySlide = false;
					if(_target.registeredTile == tile)
						_target.registeredTile = null;
					_target.isBooked = false;
				}

				TileGameManager.Instance.DecreaseSlideCount();
				TileGameManager.Instance.isSliding = TileGameManager.Instance.slideCount > 0;
		}

		public override void OnExit()
		{
				Release();
				tile.isBookedForSlide = false;
				_target = null;
		}
}
