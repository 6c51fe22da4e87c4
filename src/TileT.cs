/*
 * Gives a Tile its T-special behaviour. It registers the common tile states plus its own T destroy
 * state on the tile's state machine. Refresh replaces any child particle effect, picks a random
 * element when the tile has none, sets the matching special sprite and spawns a coloured effect
 * that is parented to the tile one frame later. That effect is kept in _parObject and later handed
 * to the destroy state. Each Go method skips a transition to the state that is already current.
 */
using System;
using UnityEngine;

public class TileT : TileBase
{
	public TileT(Tile tile)
	{
		_tile = tile;
		// InitTile reads _tile.stateMachine, so _tile must be assigned before this call.
		InitTile();
	}

	/// <summary>
	/// The state machine has to be taken from the tile first, because InitStates adds every state
	/// to it.
	/// </summary>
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
		killState = new TileKillState();
		switchState = new TileSwitchState();

		tileTDestroyState = new TileTDestroyState();

		stateMachine.AddState(tileStationaryState);
		stateMachine.AddState(dropState);
		stateMachine.AddState(slideState);
		stateMachine.AddState(moveState);
		stateMachine.AddState(killState);
		stateMachine.AddState(switchState);
		stateMachine.AddState(tileTDestroyState);

		// A new T tile starts out stationary.
		stateMachine.SetDefaultState(tileStationaryState);
	}

	public override bool TestStationaryState()
	{
		bool ret = false;
		if (stateMachine.currentState == tileStationaryState)
		{
			ret = true;
		}

		return ret;
	}

	public override bool TestDestroyState()
	{
		bool ret = false;
		if (stateMachine.currentState == tileTDestroyState)
		{
			ret = true;
		}

		return ret;
	}

	public override void Refresh()
	{
		// Clean up existing particle
		ParticleSystem existingParticle = _tile.GetComponentInChildren<ParticleSystem>();
		if (existingParticle)
		{
			// Removes the first effect found under the tile so that a refresh does not leave the
			// old effect attached.
			ObjectPoolManager.Unspawn(existingParticle.transform);
		}

		// Switch T to another element type
		if (_tile.tileElementType == TileElementEnum.None && _tile.GetElementTypeCount() > 0)
		{
			// Switch to some element
			int randomIndex = UnityEngine.Random.Range(1, _tile.GetElementTypeCount());
			// Random.Range with int arguments excludes the upper bound, so index 0 is never
			// picked. With a count of 7, the index falls in 1 to 6.
			_tile.tileElementType = (TileElementEnum)randomIndex;
			_tile.SetEditorNormalTileItemType(_tile.tileElementType);
		}

		// Apply new sprite and spawn new particle
		SpawnSpecialTileT();
		SpawnParticleT();
	}

	void SpawnSpecialTileT()
	{
		// The sprite name is the name of the TSpecial enum member. Element types without a case
		// here keep their current sprite.
		switch (_tile.tileElementType)
		{
			case TileElementEnum.TileFire:
				{
					_tile.tileSprite.SetSprite(TileElementEnum.TileFireTSpecial.ToString());
					break;
				}
			case TileElementEnum.TileSun:
				{
					_tile.tileSprite.SetSprite(TileElementEnum.TileSunTSpecial.ToString());
					break;
				}
			case TileElementEnum.TileTree:
				{
					_tile.tileSprite.SetSprite(TileElementEnum.TileTreeTSpecial.ToString());
					break;
				}
			case TileElementEnum.TileWater:
				{
					_tile.tileSprite.SetSprite(TileElementEnum.TileWaterTSpecial.ToString());
					break;
				}
			case TileElementEnum.TileMashroom:
				{
					_tile.tileSprite.SetSprite(TileElementEnum.TileMashroomTSpecial.ToString());
					break;
				}
			case TileElementEnum.TileFlower:
				{
					_tile.tileSprite.SetSprite(TileElementEnum.TileFlowerTSpecial.ToString());
					break;
				}
		}
	}

	void SpawnParticleT()
	{
		// Clean up existing particle
		ParticleSystem existingParticle = _tile.GetComponentInChildren<ParticleSystem>();
		if (existingParticle)
		{
			ObjectPoolManager.Unspawn(existingParticle.transform);
		}

		// Spawn new particle
		_parObject = null;
		switch (_tile.tileElementType)
		{
			case TileElementEnum.TileFire:
				{
					_parObject = EffectLibrary.GetInstance().RedSpecial(_tile.GetPosition());
					break;
				}
			case TileElementEnum.TileSun:
				{
					_parObject = EffectLibrary.GetInstance().YellowSpecial(_tile.GetPosition());
					break;
				}
			case TileElementEnum.TileTree:
				{
					_parObject = EffectLibrary.GetInstance().GreenSpecial(_tile.GetPosition());
					break;
				}
			case TileElementEnum.TileWater:
				{
					_parObject = EffectLibrary.GetInstance().BlueSpecial(_tile.GetPosition());
					break;
				}
			case TileElementEnum.TileMashroom:
				{
					_parObject = EffectLibrary.GetInstance().OrangeSpecial(_tile.GetPosition());
					break;
				}
			case TileElementEnum.TileFlower:
				{
					_parObject = EffectLibrary.GetInstance().PurPleSpecial(_tile.GetPosition());
					break;
				}
		}
		// Only elements that got an effect are parented to the tile.
		if (_parObject != null)
		{
			SpawnParticleTRoutine(_parObject);
		}
	}

	private void SpawnParticleTRoutine(GameObject par)
	{
		ScheduledTaskManager.main.WaitForFrame(1).Then(() =>
			{
				par.transform.parent = _tile.transform;
				Vector3 selfPos = _tile.transform.position;
				// Local z is set from the tile's world z. A tile at z 5 puts the effect at local z
				// 4.99.
				par.transform.localPosition = new Vector3(0, 0, selfPos.z - 0.01f);
			});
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
		// Move and switch exclude each other, so a tile that is switching cannot start a move, and
		// the reverse holds too.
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
		// The incoming data is ignored. The destroy state receives the tile's effect object
		// instead, which is null if no effect was spawned.
		TileStateData dataT = new TileStateData();
		dataT.obj = _parObject;
		if (!TestDestroyState())
		{
			stateMachine.GoToState(tileTDestroyState, dataT);
		}
	}

	public override void GoDelayDestroyState(object data)
	{
	}

	public override void GoKillState(object data)
	{
		if (stateMachine.currentState != killState)
		{
			stateMachine.GoToState(killState, data);
		}
	}
}
