using UnityEngine;

/// <summary>
/// Plain coloured tile: it sits, drops, slides, swaps and is destroyed. Base of the time bomb, time
/// bonus, discolour and double obstacle tiles.
/// </summary>
public class TileNormal : TileBase
{
	public TileNormal(Tile tile)
	{
		_tile = tile;
		InitTile();
	}

	protected override void InitTile()
	{
		stateMachine = _tile.stateMachine;
		InitStates();
	}

	protected override void InitStates()
	{
		tileStationaryState = new TileStationaryState();
		dropState = new TileDropState();
		slideState = new TileSlideState();
		moveState = new TileMoveState();
		switchState = new TileSwitchState();
		destroyState = new TileDestroyState();
		killState = new TileKillState();
		delayDestroyState = new TileDelayDestroyState();

		stateMachine.AddState(tileStationaryState);
		stateMachine.AddState(dropState);
		stateMachine.AddState(slideState);
		stateMachine.AddState(moveState);
		stateMachine.AddState(switchState);
		stateMachine.AddState(destroyState);
		stateMachine.AddState(killState);
		stateMachine.AddState(delayDestroyState);

		stateMachine.SetDefaultState(tileStationaryState);
	}

	public override bool TestStationaryState()
	{
		return stateMachine.currentState == tileStationaryState;
	}

	public override bool TestDestroyState()
	{
		return stateMachine.currentState == destroyState;
	}

	/// <summary>
	/// A falling tile settles only where it lands, so a request to settle while it drops (as a new
	/// tile's set-up makes on its first update) is ignored.
	/// </summary>
	public override void GoStationaryState(object data)
	{
		if (stateMachine.currentState != tileStationaryState && stateMachine.currentState != dropState)
		{
			stateMachine.GoToState(tileStationaryState, data);
		}
	}

	public override void GoDropState(object data)
	{
		if (stateMachine.currentState != dropState)
		{
			stateMachine.GoToState(dropState, data);
		}
	}

	public override void GoSlideState(object data)
	{
		if (stateMachine.currentState != slideState)
		{
			stateMachine.GoToState(slideState, data);
		}
	}

	public override void GoMoveState(object data)
	{
		// Move and switch exclude each other, as on the special tiles.
		if (stateMachine.currentState != moveState && stateMachine.currentState != switchState)
		{
			stateMachine.GoToState(moveState, data);
		}
	}

	public override void GoSwitchState(object data)
	{
		if (stateMachine.currentState != switchState && stateMachine.currentState != moveState)
		{
			stateMachine.GoToState(switchState, data);
		}
	}

	public override void GoDestroyState(object data)
	{
		if (stateMachine.currentState != destroyState)
		{
			stateMachine.GoToState(destroyState, data);
		}
	}

	public override void GoKillState(object data)
	{
		if (stateMachine.currentState != killState)
		{
			stateMachine.GoToState(killState, data);
		}
	}

	public override void GoDelayDestroyState(object data)
	{
		if (stateMachine.currentState != delayDestroyState && stateMachine.currentState != destroyState)
		{
			stateMachine.GoToState(delayDestroyState, data);
		}
	}
}
