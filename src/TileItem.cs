using UnityEngine;

/// <summary>
/// An item dropped onto the board by a spawner (an apple, a cake...). It has no colour and never
/// matches; it falls with the tiles, may be swapped, and is collected when it reaches the bottom of
/// its column. Its sprite is the item's name.
/// </summary>
public class TileItem : TileBase
{
	public TileItem(Tile tile)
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
		tileItemStationaryState = new TileItemStationaryState();
		dropState = new TileDropState();
		slideState = new TileSlideState();
		tileItemMoveState = new TileItemMoveState();
		tileItemSwitchState = new TileItemSwitchState();
		tileItemDestroyState = new TileItemDestroyState();

		stateMachine.AddState(tileItemStationaryState);
		stateMachine.AddState(dropState);
		stateMachine.AddState(slideState);
		stateMachine.AddState(tileItemMoveState);
		stateMachine.AddState(tileItemSwitchState);
		stateMachine.AddState(tileItemDestroyState);

		stateMachine.SetDefaultState(tileItemStationaryState);
	}

	public override bool TestStationaryState()
	{
		return stateMachine.currentState == tileItemStationaryState;
	}

	public override bool TestDestroyState()
	{
		return stateMachine.currentState == tileItemDestroyState;
	}

	/// <summary>
	/// A falling item settles only where it lands (the drop clears isDroping on arrival), so the
	/// requests to settle that a new item's set-up makes while a column already drops it are ignored.
	/// </summary>
	public override void GoStationaryState(object data)
	{
		if (stateMachine.currentState != tileItemStationaryState && stateMachine.currentState != tileItemDestroyState && !_tile.isDroping)
		{
			stateMachine.GoToState(tileItemStationaryState, data);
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
		if (stateMachine.currentState != tileItemMoveState && stateMachine.currentState != tileItemSwitchState)
		{
			stateMachine.GoToState(tileItemMoveState, data);
		}
	}

	public override void GoSwitchState(object data)
	{
		if (stateMachine.currentState != tileItemSwitchState && stateMachine.currentState != tileItemMoveState)
		{
			stateMachine.GoToState(tileItemSwitchState, data);
		}
	}

	/// <summary>
	/// An item is not cleared by matches or blasts: it leaves the board by being collected.
	/// </summary>
	public override void GoDestroyState(object data)
	{
		if (stateMachine.currentState != tileItemDestroyState)
		{
			stateMachine.GoToState(tileItemDestroyState, data);
		}
	}

	public override void GoKillState(object data)
	{
	}

	public override void GoDelayDestroyState(object data)
	{
	}
}
