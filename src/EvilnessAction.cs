/*
 * Maps animator states on the base layer to precomputed hashes and offers two ways to enter each:
 * an immediate restart and a short blend. Hashes are computed once in the constructor from full
 * "Base Layer.Name" paths, and the public hash fields let callers check which state layer 0 is in,
 * as EvilnessBeHit does before choosing between the two forms. Every method returns silently when
 * no Animator was given, so a missing component only loses the animation.
 */
using UnityEngine;

public class EvilnessAction
{
    /// <summary>
    /// Set only in the constructor; null is accepted and turns every method into a no-op.
    /// </summary>
    private Animator _animator;
    /// <summary>
    /// Public and writable, but each is assigned once in the constructor; anything comparing
    /// against them must use the same full-path hashes.
    /// </summary>
    public int idleHash;
    public int perf1Hash;
    public int magicHash;
    public int perf2Hash;
    public int hitByBowlingBallHash;
    public int hitHash;
    public int hitByPanHash;
    public int hitByCakeHash;
    public int hitByLightningHash;
    public int loose1Hash;
    public int loose2Hash;
    public int noWayHash;
    public int hitByMeteorHash;
    public int laughHash;
    public int touchedHash;
    public int victoryHash;
    public int sighHash;
    public int laughAtHamsterHash;

    public EvilnessAction(Animator animator)
    {
        _animator = animator;
        // Full paths with the layer prefix; renaming a state or the base layer in the controller
        // without changing these strings leaves the hashes matching no state.
        idleHash = Animator.StringToHash("Base Layer.Idle");
        perf1Hash = Animator.StringToHash("Base Layer.Perf1");
        perf2Hash = Animator.StringToHash("Base Layer.Perf2");
        magicHash = Animator.StringToHash("Base Layer.Magic");
        hitHash = Animator.StringToHash("Base Layer.Hit");
        hitByBowlingBallHash = Animator.StringToHash("Base Layer.HitByBowlingBall");
        hitByPanHash = Animator.StringToHash("Base Layer.HitByPan");
        hitByCakeHash = Animator.StringToHash("Base Layer.HitByCake");
        hitByLightningHash = Animator.StringToHash("Base Layer.HitByLightning");
        hitByMeteorHash = Animator.StringToHash("Base Layer.HitByMeteor");
        noWayHash = Animator.StringToHash("Base Layer.NoWay");
        laughHash = Animator.StringToHash("Base Layer.Laugh");
        loose1Hash = Animator.StringToHash("Base Layer.Loose1");
        loose2Hash = Animator.StringToHash("Base Layer.Loose2");
        // The field is named touched but the state path is "Touch"; both Touch and TouchCrossFade
        // use it.
        touchedHash = Animator.StringToHash("Base Layer.Touch");
        victoryHash = Animator.StringToHash("Base Layer.Victory");
        sighHash = Animator.StringToHash("Base Layer.Sigh");
        laughAtHamsterHash = Animator.StringToHash("Base Layer.LaughAtHamster");
    }

    /// <summary>
    /// Play on layer 0 at normalized time 0 jumps straight to the first frame, restarting the clip
    /// even when it is already playing.
    /// </summary>
    public void LaughAtHamster()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( laughAtHamsterHash, 0, 0 );
    }
    /// <summary>
    /// CrossFade blends over 0.14 of the target state's length on layer 0 instead of cutting.
    /// </summary>
    public void LaughAtHamsterCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( laughAtHamsterHash, 0.14f, 0);
    }

    /// <summary>
    /// Victory and every pair below repeat the same two shapes; only the hash differs.
    /// </summary>
    public void Victory()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( victoryHash, 0, 0 );
    }
    public void VictoryCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( victoryHash, 0.14f, 0);
    }

    public void Touch()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( touchedHash, 0, 0 );
    }
    public void TouchCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( touchedHash, 0.14f, 0);
    }

    public void Sigh()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( sighHash, 0, 0 );
    }
    public void SighCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( sighHash, 0.14f, 0);
    }

    public void Idle()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( idleHash, 0, 0 );
    }
    public void IdleCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( idleHash, 0.14f, 0);
    }

    public void Perf1()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( perf1Hash, 0, 0 );
    }
    public void Perf1CrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( perf1Hash, 0.14f, 0);
    }

    public void Perf2()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( perf2Hash, 0, 0 );
    }
    public void Perf2CrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( perf2Hash, 0.14f, 0);
    }
    public void Magic()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( magicHash, 0, 0 );
    }
    public void MagicCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( magicHash, 0.14f, 0);
    }

    /// <summary>
    /// Its blend method is spelled HitCrossfade with a lower-case f, unlike every other pair here.
    /// </summary>
    public void Hit()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( hitHash, 0, 0 );
    }
    public void HitCrossfade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( hitHash, 0.14f, 0);
    }
    /// <summary>
    /// EvilnessBeHit calls the restart form only when layer 0 is already in this state and the
    /// blend form otherwise; cake, pan, lightning and meteor follow the same rule.
    /// </summary>
    public void HitByBowlingBall()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( hitByBowlingBallHash, 0, 0 );
    }
    public void HitByBowlingBallCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( hitByBowlingBallHash, 0.14f, 0);
    }

    /// <summary>
    /// Also used for the slingshot hit, which EvilnessBeHit always enters by blending, never by
    /// restarting.
    /// </summary>
    public void HitByPan()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( hitByPanHash, 0, 0 );
    }
    public void HitByPanCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( hitByPanHash, 0.14f, 0);
    }
    public void HitByCake()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( hitByCakeHash, 0, 0 );
    }
    public void HitByCakeCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( hitByCakeHash, 0.14f, 0);
    }
    public void HitByLightning()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( hitByLightningHash, 0, 0 );
    }
    public void HitByLightningCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( hitByLightningHash, 0.14f, 0);
    }
    public void HitByMeteor()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( hitByMeteorHash, 0, 0 );
    }
    public void HitByMeteorCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( hitByMeteorHash, 0.14f, 0);
    }
    public void NoWay()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( noWayHash, 0, 0 );
    }
    public void NoWayCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( noWayHash, 0.14f, 0);
    }
    public void Laugh()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( laughHash, 0, 0 );
    }
    public void LaughCrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( laughHash, 0.14f, 0);
    }
    /// <summary>
    /// Loose1 and Loose2 have separate states and separate hashes.
    /// </summary>
    public void Loose2()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( loose2Hash, 0, 0 );
    }
    public void Loose2CrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( loose2Hash, 0.14f, 0);
    }
    public void Loose1()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.Play( loose1Hash, 0, 0 );
    }
    public void Loose1CrossFade()
    {
        if ( _animator == null )
        {
            return;
        }
        _animator.CrossFade( loose1Hash, 0.14f, 0);
    }


}
