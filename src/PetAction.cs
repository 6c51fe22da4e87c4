/*
 * Caches Animator state hashes for the pet and plays them by hash. The constructor computes every
 * hash once from its "Base Layer.<State>" path. For most states there are two methods: one jumps
 * straight to the state and one crossfades into it. Every method does nothing when no Animator was
 * supplied.
 */
using UnityEngine;

public class PetAction {
	/// <summary>
	/// May be null; every method below then returns without effect.
	/// </summary>
	private Animator _animator;

	/// <summary>
	/// Hashes of base-layer states. They are computed once so that playing a state needs no string
	/// hashing on each call.
	/// </summary>
	public int idleHash;
	public int perf1Hash;
	public int touchedHash;
	public int hitHash;
	public int perf2Hash;
	public int loose2Hash;
	public int magicHash;
	public int victoryHash;
	public int loose1Hash;
	public int throwBowlingBallHash;
	public int throwPanHash;
	public int throwCakeHash;
	public int throwSlingShotHash;
	public int noWayHash;
	public int clappingHash;
	public int throwLightningHash;
	public int cheerHash;

	/// <summary>
	/// Front-facing versions of the same actions, each a separate state in the controller.
	/// </summary>
	public int idleFrontHash;
	public int clappingFrontHash;
	public int loose1FrontHash;
	public int loose2FrontHash;
	public int nowayFrontHash;
	public int perf1FrontHash;
	public int perf2FrontHash;
	public int touchedFrontHash;
	public int victoryFrontHash;
	public int cheerFrontHash;

	public int depressionHash;

	/// <summary>
	/// Each hash comes from the full path "Base Layer.&lt;State&gt;". The path must name a state in
	/// the controller exactly, or the matching methods will not find it.
	/// </summary>
	public PetAction(Animator animator)
	{
		_animator = animator;

		idleHash = Animator.StringToHash("Base Layer.Idle");
		perf1Hash = Animator.StringToHash("Base Layer.Perf1");
		perf2Hash = Animator.StringToHash("Base Layer.Perf2");
		throwBowlingBallHash = Animator.StringToHash("Base Layer.ThrowBowlingBall");
		throwCakeHash = Animator.StringToHash("Base Layer.ThrowCake");
		throwPanHash = 	Animator.StringToHash("Base Layer.ThrowPan");
		throwSlingShotHash = Animator.StringToHash("Base Layer.ThrowSlingShot");
		throwLightningHash = Animator.StringToHash("Base Layer.ThrowLightning");
		loose1Hash = Animator.StringToHash("Base Layer.Loose1");
		noWayHash = Animator.StringToHash("Base Layer.NoWay");
		hitHash = Animator.StringToHash("Base Layer.Hit");
		touchedHash = Animator.StringToHash("Base Layer.Touched");
		magicHash = Animator.StringToHash("Base Layer.Magic");
		loose2Hash = Animator.StringToHash("Base Layer.Loose2");
		victoryHash = Animator.StringToHash("Base Layer.Victory");
		clappingHash = Animator.StringToHash("Base Layer.Clapping");
		cheerHash = Animator.StringToHash("Base Layer.Cheer");

		idleFrontHash = Animator.StringToHash("Base Layer.IdleFront");
		clappingFrontHash = Animator.StringToHash("Base Layer.ClappingFront");
		// The path strings are "LooseFront1" and "LooseFront2", not "Loose1Front" and
		// "Loose2Front"; the path string, not the field name, is what must match the controller.
		loose1FrontHash = Animator.StringToHash("Base Layer.LooseFront1");
		loose2FrontHash = Animator.StringToHash("Base Layer.LooseFront2");
		nowayFrontHash = Animator.StringToHash("Base Layer.NoWayFront");
		perf1FrontHash = Animator.StringToHash("Base Layer.Perf1Front");
		perf2FrontHash = Animator.StringToHash("Base Layer.Perf2Front");
		// This hashes "TouchFront", not "TouchedFront".
		touchedFrontHash = Animator.StringToHash("Base Layer.TouchFront");
		victoryFrontHash = Animator.StringToHash("Base Layer.VictoryFront");
		cheerFrontHash = Animator.StringToHash("Base Layer.CheerFront");

		// depressionHash names the controller state "Depression1".
		depressionHash = Animator.StringToHash("Base Layer.Depression1");
	}

	/// <summary>
	/// Play methods jump to the state on layer 0 at normalized time 0. This restarts the state from
	/// its first frame even if it is already playing.
	/// </summary>
	public void IdleFront()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(idleFrontHash, 0,0.0f);
	}

	/// <summary>
	/// CrossFade methods blend from the current state into the target on layer 0 over a normalized
	/// duration of 0.14, so the switch is smoothed instead of cut.
	/// </summary>
	public void IdleFrontCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(idleFrontHash, 0.14f, 0);
	}

	public void ClappingFront()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(clappingFrontHash, 0,0.0f);
	}

	public void ClappingFrontCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(clappingFrontHash, 0.14f, 0);
	}
	
	public void CheerFront()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(cheerFrontHash, 0,0.0f);
	}
	
	public void CheerFrontCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(cheerFrontHash, 0.14f, 0);
	}


	public void Perf1Front()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(perf1FrontHash, 0,0.0f);
	}
	
	public void Perf1FrontCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(perf1FrontHash, 0.14f, 0);
	}

	public void Perf2Front()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(perf2FrontHash, 0,0.0f);
	}
	
	public void Perf2FrontCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(perf2FrontHash, 0.14f, 0);
	}

	public void LooseFront1()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(loose1FrontHash, 0,0.0f);
	}
	
	public void LooseFront1CrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(loose1FrontHash, 0.14f, 0);
	}

	public void NoWayFront()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(nowayFrontHash, 0,0.0f);
	}
	
	public void NoWayFrontCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(nowayFrontHash, 0.14f, 0);
	}

	public void TouchedFront()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(touchedFrontHash, 0,0.0f);
	}
	
	public void TouchedFrontCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(touchedFrontHash, 0.14f, 0);
	}

	public void LooseFront2()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(loose2FrontHash, 0,0.0f);
	}
	
	public void LooseFront2CrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(loose2FrontHash, 0.14f, 0);
	}

	/// <summary>
	/// The Win methods play the victory states through victoryFrontHash and victoryHash; there is
	/// no separate win hash.
	/// </summary>
	public void WinFront()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(victoryFrontHash, 0,0.0f);
	}
	
	public void WinFrontCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(victoryFrontHash, 0.14f, 0);
	}

	/// <summary>
	/// These mirror the front methods with the base hashes. The throws, Hit, Magic and Depression
	/// have no front version.
	/// </summary>
	public void Idle()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(idleHash, 0,0.0f);
	}

	public void IdleCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(idleHash, 0.14f, 0);
	}

	public void Perf1()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(perf1Hash, 0,0.0f);
	}
	
	public void Perf1CrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(perf1Hash, 0.14f, 0);
	}

	public void Perf2()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(perf2Hash, 0,0.0f);
	}
	
	public void Perf2CrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(perf2Hash, 0.14f, 0);
	}

	public void ThrowBowlingBall()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(throwBowlingBallHash, 0,0.0f);
	}
	
	public void ThrowBowlingBallCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(throwBowlingBallHash, 0.14f, 0);
	}

	public void ThrowCake()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(throwCakeHash, 0,0.0f);
	}
	
	public void ThrowCakeCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(throwCakeHash, 0.14f, 0);
	}

	public void ThrowPan()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(throwPanHash, 0,0.0f);
	}
	
	public void ThrowPanCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(throwPanHash, 0.14f, 0);
	}

	public void ThrowSlingShot()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(throwSlingShotHash, 0,0.0f);
	}
	
	public void ThrowSlingShotCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(throwSlingShotHash, 0.14f, 0);
	}

	public void ThrowLightning()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(throwLightningHash, 0,0.0f);
	}
	
	public void ThrowLightningCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(throwLightningHash, 0.14f, 0);
	}

	public void Loose1()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(loose1Hash, 0,0.0f);
	}
	
	public void Loose1CrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(loose1Hash, 0.14f, 0);
	}

	public void NoWay()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(noWayHash, 0,0.0f);
	}
	
	public void NoWayCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(noWayHash, 0.14f, 0);
	}

	public void Hit()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(hitHash, 0,0.0f);
	}
	
	public void HitCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(hitHash, 0.14f, 0);
	}

	public void Touched()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(touchedHash, 0,0.0f);
	}
	
	public void TouchedCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(touchedHash, 0.14f, 0);
	}

	public void Magic()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(magicHash, 0,0.0f);
	}
	
	public void MagicCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(magicHash, 0.14f, 0);
	}

	public void Loose2()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(loose2Hash, 0,0.0f);
	}
	
	public void Loose2CrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(loose2Hash, 0.14f, 0);
	}

	public void Cheer()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(cheerHash, 0,0.0f);
	}
	
	public void CheerCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(cheerHash, 0.14f, 0);
	}

	public void Clapping()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(clappingHash, 0,0.0f);
	}
	
	public void ClappingCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(clappingHash, 0.14f, 0);
	}

	public void Win()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(victoryHash, 0,0.0f);
	}
	
	public void WinCrossFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(victoryHash, 0.14f, 0);
	}

	public void Depression()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.Play(depressionHash, 0,0.0f);
	}
	
	/// <summary>
	/// This is the crossfade counterpart of Depression, despite its shorter name.
	/// </summary>
	public void DepressionFade()
	{
		if(_animator == null)
		{
			return;
		}
		_animator.CrossFade(depressionHash, 0.14f, 0);
	}
}
