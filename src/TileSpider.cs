using UnityEngine;

/// <summary>
/// Spider web: a fixed obstacle tile that fills its cell. Nothing falls through it, it never
/// matches, a drag on it does nothing, and it stops a special's ray, which destroys it. Like
/// quicksand it is also destroyed when a neighbouring tile is cleared by a match.
/// </summary>
public class TileSpider : TileBase
{
	private TileContainerBase _currentContainer;

	public TileSpider(Tile tile)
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
		spiderStationaryState = new SpiderStationaryState();
		spiderMoveState = new SpiderMoveState();
		spiderSwitchState = new SpiderSwitchState();
		spiderDestroyState = new SpiderDestroyState();
		stateMachine.AddState(spiderStationaryState);
		stateMachine.AddState(spiderMoveState);
		stateMachine.AddState(spiderSwitchState);
		stateMachine.AddState(spiderDestroyState);
		stateMachine.SetDefaultState(spiderStationaryState);
	}

	/// <summary>
	/// Dresses the web and listens for its neighbours' clears. A web waiting in the pool has no
	/// cell and listens to none.
	/// </summary>
	public override void Update()
	{
		_tile.tileSprite.SetSprite(TileTypeEnum.SpiderWeb.ToString());
		if (!_tile.gameObject.activeInHierarchy)
		{
			return;
		}
		_currentContainer = _tile.GetCurrentContainer();
		if (_currentContainer != null && !_currentContainer.IsOnTileNeighbourDestroiedEventRegistered(OnContainerNeighbourDestroied))
		{
			_currentContainer.OnTileNeighbourDestroiedEvent += OnContainerNeighbourDestroied;
		}
	}

	/// <summary>
	/// As for quicksand: a clear by a blast, by an item, or of another web or sand does not count.
	/// </summary>
	public void OnContainerNeighbourDestroied(TileBehaviour destroiedTile)
	{
		if (destroiedTile != null && destroiedTile.tileType != TileTypeEnum.SpiderWeb && destroiedTile.tileType != TileTypeEnum.QuickSand
			&& !destroiedTile.speciallyDestroied && !destroiedTile.convertedByItem)
		{
			GoDestroyState(null);
		}
	}

	public override bool TestStationaryState()
	{
		return stateMachine.currentState == spiderStationaryState;
	}

	public override bool TestDestroyState()
	{
		return stateMachine.currentState == spiderDestroyState;
	}

	public override void GoStationaryState(object data)
	{
		if (stateMachine.currentState != spiderStationaryState && stateMachine.currentState != spiderDestroyState)
		{
			stateMachine.GoToState(spiderStationaryState, data);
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
		if (stateMachine.currentState == spiderStationaryState)
		{
			stateMachine.GoToState(spiderMoveState, data);
		}
	}

	public override void GoSwitchState(object data)
	{
		if (stateMachine.currentState == spiderStationaryState)
		{
			stateMachine.GoToState(spiderSwitchState, data);
		}
	}

	public override void GoDestroyState(object data)
	{
		if (_currentContainer != null)
		{
			_currentContainer.OnTileNeighbourDestroiedEvent -= OnContainerNeighbourDestroied;
		}
		if (stateMachine.currentState != spiderDestroyState)
		{
			stateMachine.GoToState(spiderDestroyState, data);
		}
	}

	public override void GoKillState(object data)
	{
	}

	public override void GoDelayDestroyState(object data)
	{
	}
}
