using UnityEngine;

/// <summary>
/// Colour star: a fixed obstacle with a colour. It never drops, slides or swaps, but it takes part
/// in matches of its colour and is cleared by them (or by a blast) through its own destroy state.
/// Its sprite is the star of its colour ("StartFire"...).
/// </summary>
public class TileBlockerColorStar : TileBase
{
	public TileBlockerColorStar(Tile tile)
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
		tileBlockerStationaryState = new TileBlockerStationaryState();
		colorStarDestroyState = new ColorStarDestroyState();
		stateMachine.AddState(tileBlockerStationaryState);
		stateMachine.AddState(colorStarDestroyState);
		stateMachine.SetDefaultState(tileBlockerStationaryState);
	}

	/// <summary>
	/// Dresses the star and enters it in the manager's list of tile blockers, which its destroy
	/// state leaves again. A star waiting in the pool is not entered.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (_tile.gameObject.activeInHierarchy && !TileGameManager.Instance.tileBlockers.Contains(_tile))
		{
			TileGameManager.Instance.tileBlockers.Add(_tile);
		}
	}

	protected override void SetTileElementType(TileElementEnum elementType)
	{
		if (elementType != TileElementEnum.None)
		{
			_tile.tileSprite.SetSprite(_tile.TileToBlockerType(elementType).ToString());
		}
	}

	public override bool TestStationaryState()
	{
		return stateMachine.currentState == tileBlockerStationaryState;
	}

	public override bool TestDestroyState()
	{
		return stateMachine.currentState == colorStarDestroyState;
	}

	public override void GoStationaryState(object data)
	{
		if (stateMachine.currentState != tileBlockerStationaryState && stateMachine.currentState != colorStarDestroyState)
		{
			stateMachine.GoToState(tileBlockerStationaryState, data);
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
		if (stateMachine.currentState != colorStarDestroyState)
		{
			stateMachine.GoToState(colorStarDestroyState, data);
		}
	}

	public override void GoKillState(object data)
	{
	}

	public override void GoDelayDestroyState(object data)
	{
	}
}
