using UnityEngine;
using System;

/// <summary>
/// An item at rest. Like a tile at rest it claims its cell; an item that has come to rest on the
/// bottom cell of its column (the Ground cell is next below) is collected.
/// </summary>
[Serializable]
public class TileItemStationaryState : TileBaseState
{
		public TileItemStationaryState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.TileItemStationaryState;
		}

		public override void OnEnter(object data)
		{
				_currentContainer = GetCurrentContainer();
				if(_currentContainer != null)
				{
					_currentContainer.destinationMark = false;
					_currentContainer.triggeredToSpawn = false;
					_currentContainer.currentTile = tile;
					_currentContainer.containerState = TileContainerStateEnum.Filled;
					_currentContainer.haveStockTile = false;
				}

				// One frame later, as for tiles, once the drop that brought the item has let go of the
				// cell.
				ScheduledTaskManager.main.WaitForFrame(1).Then(delegate{
					if(ownerStateMachine.currentState != this)
						return;

					_currentContainer = GetCurrentContainer();
					if(_currentContainer == null)
						return;
					_currentContainer.isBooked = false;

					if(!tile.onSpot && (tile.stateMachine.previousState == tile.currentTile.dropState
					   || tile.stateMachine.previousState == tile.currentTile.slideState))
					{
						tile.PlayDropVerticalAnimation();
					}

					if(IsAtBottom(_currentContainer))
						tile.GoDestroyState();
				});
		}

		private bool IsAtBottom(TileContainerBase container)
		{
				return container.containerType == TileContainerTypeEnum.Normal
					&& container.neighborDown != null
					&& container.neighborDown.containerType == TileContainerTypeEnum.Ground;
		}

		public override void OnExit()
		{
				if(_currentContainer == null)
					_currentContainer = GetCurrentContainer();
				if(_currentContainer != null && _currentContainer.currentTile == tile)
					_currentContainer.currentTile = null;

				tile.onSpot = false;
		}
}
