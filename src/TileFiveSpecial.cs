/*
 * Drives the rainbow-potion special tile. Construction takes the tile's state machine and installs
 * stationary, drop, slide and kill states plus five-specific move, switch and destroy states, with
 * stationary as default. Refresh returns any child particle to the pool, clears element and item
 * types, spawns the rainbow effect, parents it to the tile a frame later and sets the sprite.
 * GoDestroyState hands that effect object to the destroy state through the state data.
 */
using UnityEngine;

public class TileFiveSpecial : TileBase
{
	/// <summary>
	/// Effect object spawned in Refresh and passed on when the tile is destroyed.
	/// </summary>
	private GameObject _parObject;

	public TileFiveSpecial(Tile tile)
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
		tileFiveMoveState = new TileFiveMoveState();
		tileFiveSwitchState = new TileFiveSwitchState();
		tileFiveDestroyState = new TileFiveDestroyState();
		killState = new TileKillState();
		stateMachine.AddState(tileStationaryState);
		stateMachine.AddState(dropState);
		stateMachine.AddState(slideState);
		stateMachine.AddState(tileFiveMoveState);
		stateMachine.AddState(tileFiveSwitchState);
		stateMachine.AddState(killState);
		stateMachine.AddState(tileFiveDestroyState);
		stateMachine.SetDefaultState(tileStationaryState);
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Refresh()
	{
		ParticleSystem existingParticle = _tile.GetComponentInChildren<ParticleSystem>();
		// The first particle system found under the tile goes back to the pool before a new effect
		// is spawned.
		if (existingParticle)
		{
			ObjectPoolManager.Unspawn(existingParticle.transform);
		}
		_tile.SetElementType(TileElementEnum.None);
		_tile.SetItemTypeSimple(ItemTypeEnum.None);
		SpawnSpecialParticleHorizon();
		SpawnSpecialFive();
	}

	private void SpawnSpecialFive()
	{
		_tile.tileSprite.SetSprite(TileElementEnum.RainbowPotion.ToString());
	}

	private void SpawnSpecialParticleHorizon()
	{
		_parObject = EffectLibrary.GetInstance().RainbowPotion(_tile.GetPosition());
		SpawnMatchFiveRoutine(_parObject);
	}

	private void SpawnMatchFiveRoutine(GameObject par)
	{
		// The effect is parented one frame after spawning; its local z becomes the tile's world z
		// minus 0.01, so a tile at z 0 gets the effect at local z -0.01.
		ScheduledTaskManager.main.WaitForFrame(1).Then(delegate
		{
			par.transform.parent = _tile.transform;
			Vector3 position = _tile.transform.position;
			par.transform.localPosition = new Vector3(0f, 0f, position.z - 0.01f);
		});
	}

	public override bool TestStationaryState()
	{
		bool result = false;
		if (stateMachine.currentState == tileStationaryState)
		{
			result = true;
		}
		return result;
	}

	public override bool TestDestroyState()
	{
		bool result = false;
		if (stateMachine.currentState == tileFiveDestroyState)
		{
			result = true;
		}
		return result;
	}

	public override void GoStationaryState(object data)
	{
		if (stateMachine.currentState != tileStationaryState)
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
		// Move and switch exclude each other: a request for either is ignored while the tile is in
		// one of them.
		if (stateMachine.currentState != tileFiveMoveState && stateMachine.currentState != tileFiveSwitchState)
		{
			stateMachine.GoToState(tileFiveMoveState, data);
		}
	}

	public override void GoSwitchState(object data)
	{
		if (stateMachine.currentState != tileFiveSwitchState && stateMachine.currentState != tileFiveMoveState)
		{
			stateMachine.GoToState(tileFiveSwitchState, data);
		}
	}

	public override void GoDestroyState(object data)
	{
		// The data must be a TileStateData; any other object casts to null and the assignment that
		// follows throws.
		TileStateData tileStateData = data as TileStateData;
		tileStateData.obj = _parObject;
		if (stateMachine.currentState != tileFiveDestroyState)
		{
			stateMachine.GoToState(tileFiveDestroyState, tileStateData);
		}
	}

	public override void GoKillState(object data)
	{
		if (stateMachine.currentState != killState)
		{
			stateMachine.GoToState(killState, data);
		}
	}

	/// <summary>
	/// Delayed destruction is ignored for this tile.
	/// </summary>
	public override void GoDelayDestroyState(object data)
	{
	}
}
