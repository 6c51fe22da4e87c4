/*
 * Holds a tile at rest in its container. On entry it claims the container as Filled with this tile
 * as the occupant. One frame later it releases the container's booking and may play a landing
 * animation. For the first few late updates it marks the container Filled again if needed. OnExit
 * clears the occupant and the tile's onSpot flag.
 */
using UnityEngine;
using System;

[Serializable]
public class TileStationaryState : TileBaseState
{
		private int _count;
		
		private bool _canPlayAnimation = true;


		public TileStationaryState()
		{}

		public override void InitState()
		{
				base.InitState();	
			
				stateName = StateEnum.StationaryState;
			tile.verticalMatchChecked = false;
		}


		public override void OnEnter(object data)
		{
				_canPlayAnimation = true;
				_currentContainer = GetCurrentContainer();
				if( _currentContainer != null)
				{
				
					_currentContainer.destinationMark = false;
					_currentContainer.triggeredToSpawn = false;
					_currentContainer.currentTile = tile;
					_currentContainer.containerState = TileContainerStateEnum.Filled;
					
					_currentContainer.haveStockTile = false;
					
					// A container with an available socket suppresses the landing animation.
					if(_currentContainer.hasAvailableSocket)
					{
						_canPlayAnimation = false;
					}else
					{
						_canPlayAnimation = true;
					}
					
				}
			
				_count = 0;
				
					DelayEnter();
				
		}
		
		private void DelayEnter()
		{
			// Deferred by one frame, and the container is looked up again before its booking is
			// cleared.
			ScheduledTaskManager.main.WaitForFrame(1).Then(delegate{
					
					_currentContainer = GetCurrentContainer();
					if(_currentContainer!=null)
					_currentContainer.isBooked = false;
				
				if(!tile.onSpot && _canPlayAnimation)
				{
				
					//play the drop vertical animation only if the tile arrived by dropping or sliding
					if(tile.stateMachine.previousState == tile.currentTile.dropState 
					   || tile.stateMachine.previousState == tile.currentTile.slideState)
				    {
						tile.PlayDropVerticalAnimation();
				    }
				
				}
			});
		}

		
		public override void OnLateUpdate()
{
		// Runs only on the first three late updates after entry, since OnEnter resets _count. Any
		// Unfilled state put on the container in that window is turned back to Filled.
		if(_count < 3)
		{
			if(_currentContainer == null)
				_currentContainer = GetCurrentContainer();
			if(_currentContainer != null && _currentContainer.containerState == TileContainerStateEnum.Unfilled)
				{
					_currentContainer.containerState = TileContainerStateEnum.Filled;
					_currentContainer = GetCurrentContainer();
					
					
				}
			_count++;
		}
}
		
	
		
	
	public override void OnExit()
	{
		if(_currentContainer == null)
			_currentContainer = GetCurrentContainer();
		if(_currentContainer != null)
		_currentContainer.currentTile = null;
		
		
		
		tile.onSpot = false;
	}
}
