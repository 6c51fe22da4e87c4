using UnityEngine;
using System;

/// <summary>
/// A swap that reaches a web: the web does not trade places and goes back to its stationary state
/// at once.
/// </summary>
[Serializable]
public class SpiderSwitchState : TileBaseState
{
	public SpiderSwitchState()
	{}

	public override void InitState()
	{
		base.InitState();
		stateName = StateEnum.SpiderSwitchState;
	}

	public override void OnEnter(object data)
	{
		tile.GoStationaryState();
	}
}
