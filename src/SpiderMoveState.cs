using UnityEngine;
using System;

/// <summary>
/// A drag on a web: the web stays where it is and goes back to its stationary state at once, as
/// TileMoveState does for a tile that cannot move.
/// </summary>
[Serializable]
public class SpiderMoveState : TileBaseState
{
	public SpiderMoveState()
	{}

	public override void InitState()
	{
		base.InitState();
		stateName = StateEnum.SpiderMoveState;
	}

	public override void OnEnter(object data)
	{
		tile.GoStationaryState();
	}
}
