/*
 * Drives the horizontal special tile, whose look depends on its element. Construction takes the
 * tile's state machine and installs the standard stationary, drop, slide, move, switch and kill
 * states plus a horizontal destroy state, with stationary as default. Refresh returns any child
 * particle to the pool and assigns a random element when none is set. It then picks the element's
 * special sprite and coloured effect, parenting the effect one frame later. GoDestroyState passes
 * that effect to the destroy state in a fresh TileStateData.
 */
using UnityEngine;

public class TileHorizontalSpecial : TileBase
{
	public TileHorizontalSpecial(Tile tile)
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
		killState = new TileKillState();
		horizontalSpecialDestroyState = new TileHorizontalSpecialDestroyState();
		stateMachine.AddState(tileStationaryState);
		stateMachine.AddState(dropState);
		stateMachine.AddState(slideState);
		stateMachine.AddState(moveState);
		stateMachine.AddState(switchState);
		stateMachine.AddState(killState);
		stateMachine.AddState(horizontalSpecialDestroyState);
		stateMachine.SetDefaultState(tileStationaryState);
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Refresh()
	{
		// The first particle system found under the tile goes back to the pool before the new
		// effect is spawned.
		ParticleSystem existingParticle = _tile.GetComponentInChildren<ParticleSystem>();
		if (existingParticle)
		{
			ObjectPoolManager.Unspawn(existingParticle.transform);
		}
		// Only a tile with no element and a positive element count gets a random one; Random.Range
		// excludes its upper bound, so a count of 6 yields values 1 to 5.
		if (_tile.tileElementType == TileElementEnum.None && _tile.GetElementTypeCount() > 0)
		{
			int max = _tile.GetElementTypeCount();
			int randomIndex = Random.Range(1, max);
			_tile.tileElementType = (TileElementEnum)randomIndex;
			_tile.SetEditorNormalTileItemType(_tile.tileElementType);
		}
		SpawnSpecialTileHorizon();
		SpawnSpecialParticleHorizon();
	}

	/// <summary>
	/// Maps each of the six elements to its horizontal-special sprite; any other element leaves the
	/// sprite unchanged.
	/// </summary>
	private void SpawnSpecialTileHorizon()
	{
		switch (_tile.tileElementType)
		{
		case TileElementEnum.TileFire:
			_tile.tileSprite.SetSprite(TileElementEnum.TileFireHorizontalSpecial.ToString());
			break;
		case TileElementEnum.TileSun:
			_tile.tileSprite.SetSprite(TileElementEnum.TileSunHorizontalSpecial.ToString());
			break;
		case TileElementEnum.TileTree:
			_tile.tileSprite.SetSprite(TileElementEnum.TileTreeHorizontalSpecial.ToString());
			break;
		case TileElementEnum.TileWater:
			_tile.tileSprite.SetSprite(TileElementEnum.TileWaterHorizontalSpecial.ToString());
			break;
		case TileElementEnum.TileMashroom:
			_tile.tileSprite.SetSprite(TileElementEnum.TileMashroomHorizontalSpecial.ToString());
			break;
		case TileElementEnum.TileFlower:
			_tile.tileSprite.SetSprite(TileElementEnum.TileFlowerHorizontalSpecial.ToString());
			break;
		}
	}

	private void SpawnSpecialParticleHorizon()
	{
		// For elements not listed no effect is spawned or parented.
		_parObject = null;
		switch (_tile.tileElementType)
		{
		case TileElementEnum.TileFire:
			_parObject = EffectLibrary.GetInstance().RedSpecial(_tile.GetPosition());
			break;
		case TileElementEnum.TileSun:
			_parObject = EffectLibrary.GetInstance().YellowSpecial(_tile.GetPosition());
			break;
		case TileElementEnum.TileTree:
			_parObject = EffectLibrary.GetInstance().GreenSpecial(_tile.GetPosition());
			break;
		case TileElementEnum.TileWater:
			_parObject = EffectLibrary.GetInstance().BlueSpecial(_tile.GetPosition());
			break;
		case TileElementEnum.TileMashroom:
			_parObject = EffectLibrary.GetInstance().OrangeSpecial(_tile.GetPosition());
			break;
		case TileElementEnum.TileFlower:
			_parObject = EffectLibrary.GetInstance().PurPleSpecial(_tile.GetPosition());
			break;
		}
		// Parenting is only scheduled when an effect was created.
		if (_parObject != null)
		{
			SpawnSpecialRoutineHorizon(_parObject);
		}
	}

	private void SpawnSpecialRoutineHorizon(GameObject par)
	{
		ScheduledTaskManager.main.WaitForFrame(1).Then(delegate
		{
			// Runs one frame after spawning; the local z is the tile's world z minus 0.01, so a
			// tile at z 2 puts its effect at local z 1.99.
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
		if (stateMachine.currentState == horizontalSpecialDestroyState)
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
		// Move is refused while moving or switching, and switch likewise, so one swap cannot start
		// the other.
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
		// The incoming data is not used; a new TileStateData carries the effect, which is null for
		// an element without one.
		TileStateData tileStateData = new TileStateData();
		tileStateData.obj = _parObject;
		if (stateMachine.currentState != horizontalSpecialDestroyState)
		{
			stateMachine.GoToState(horizontalSpecialDestroyState, tileStateData);
		}
	}

	/// <summary>
	/// Delayed destruction is ignored for this tile.
	/// </summary>
	public override void GoDelayDestroyState(object data)
	{
	}

	public override void GoKillState(object data)
	{
		// Repeated kill requests are ignored once the kill state is current.
		if (stateMachine.currentState != killState)
		{
			stateMachine.GoToState(killState, data);
		}
	}
}
