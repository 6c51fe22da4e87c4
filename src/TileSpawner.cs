using UnityEngine;

/// <summary>
/// The spawner at the top of a column. It stays in its spawner state for good, making tiles for the
/// cells below it; it never drops, slides, swaps or is destroyed.
/// </summary>
public class TileSpawner : TileBase
{
	public TileSpawner(Tile tile)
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
		spawnerStationaryState = new TileSpawnerStationaryState();
		stateMachine.AddState(spawnerStationaryState);
		stateMachine.SetDefaultState(spawnerStationaryState);
	}

	/// <summary>
	/// A spawner has no colour. Its tile is marked caged, which keeps the columns from booking it
	/// as a tile to drop.
	/// </summary>
	public override void Update()
	{
		_tile.isCaged = true;
	}

	public override bool TestStationaryState()
	{
		return stateMachine.currentState == spawnerStationaryState;
	}

	public override bool TestDestroyState()
	{
		return false;
	}

	public override void GoStationaryState(object data)
	{
		if (stateMachine.currentState != spawnerStationaryState)
		{
			stateMachine.GoToState(spawnerStationaryState, data);
		}
	}

	public override void GoDropState(object data)
	{
	}

	public override void GoSlideState(object data)
	{
	}

	public override void GoMoveState(object data)
	{
	}

	public override void GoSwitchState(object data)
	{
	}

	public override void GoDestroyState(object data)
	{
	}

	public override void GoKillState(object data)
	{
	}

	public override void GoDelayDestroyState(object data)
	{
	}
}
