using UnityEngine;
using System;

/// <summary>
/// Falls to the cell a column booked for the tile (tile.targetContainer). The tile leaves its own
/// cell empty, moves at tileDropSpeed, and on arrival releases the booking and settles there. A
/// column may book the falling tile again for another cell; the new cell is followed.
/// </summary>
[Serializable]
public class TileDropState : TileBaseState
{
		private TileContainerBase _target;
		private float _speed;
		private bool _counted;

		public TileDropState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.DropState;
		}

		public override void OnEnter(object data)
		{
				TileStateData stateData = data as TileStateData;
				if(stateData != null && stateData.targetContainer != null)
					tile.targetContainer = stateData.targetContainer;

				_target = tile.targetContainer;
				_speed = tile.configData.tileDropSpeed;

				if(_target == null)
				{
					tile.isDroping = false;
					Settle();
					return;
				}

				// The booking stands for the whole fall, also when the state is entered again.
				if(_target.registeredTile == null)
				{
					_target.registeredTile = tile;
					_target.isBooked = true;
				}
				tile.isDroping = true;

				// The tile is leaving its cell, which a tile above may now be booked for.
				if(_currentContainer != null && _currentContainer != _target)
					_currentContainer.containerState = TileContainerStateEnum.Unfilled;

				TileGameManager.Instance.IncreaseDropCount();
				_counted = true;
		}

		public override void OnUpdate()
		{
				if(_target == null)
					return;

				if(tile.targetContainer != _target)
				{
					// Booked again by the column: the old cell is released if it still waits for
					// this tile.
					if(_target.registeredTile == tile)
					{
						_target.registeredTile = null;
						_target.isBooked = false;
					}
					_target = tile.targetContainer;
					if(_target == null)
					{
						Settle();
						return;
					}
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
				CleanUpTargetContainer();
				tile.targetContainer = null;
				tile.isDroping = false;
				tile.newlySpawned = false;
				StopCounting();
				tile.OnGroundContainerReached(this);
				Settle();
		}

		/// <summary>
		/// Goes to the tile's stationary state directly, since a normal tile ignores requests to
		/// settle while it is falling.
		/// </summary>
		private void Settle()
		{
				TileBaseState stationary = tile.currentTile.tileStationaryState;
				if(stationary != null)
					ownerStateMachine.GoToState(stationary, null);
				else
					tile.GoStationaryState();
		}

		private void StopCounting()
		{
				if(_counted)
				{
					_counted = false;
					TileGameManager.Instance.DecreaseDropCount();
				}
		}

		/// <summary>
		/// Left before arriving (destroyed, or converted in mid-air): the booked cell is released.
		/// </summary>
		public override void OnExit()
		{
				if(_counted)
				{
					StopCounting();
					if(_target != null && _target.registeredTile == tile)
					{
						_target.registeredTile = null;
						_target.isBooked = false;
					}
					tile.isDroping = false;
				}
				_target = null;
		}
}
