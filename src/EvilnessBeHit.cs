/*
 * Plays one hit reaction for the state it wraps and advances the sequence when the animation ends.
 * Behavior waits the state's time, picks an animation by stateName, adds sound, camera shake, a
 * dizzy effect and a UI item notification, then hands off to two per-frame polls:
 * CompareCurrentAnimator until layer 0 reaches the chosen hash, then AnimationNormalizedTime until
 * it has played once. Every step first checks that the wrapped state is still current, so a state
 * replaced mid-wait stops quietly.
 */
using UnityEngine;

public class EvilnessBeHit : EvilnessBehavior
{
    public EvilnessBeHit( EvilnessBaseState _evilnessBaseState ) : base( _evilnessBaseState )
    {
    }

    public override void Behavior()
    {
        // finished stays false until the clip has played through once.
        evilnessBaseState.finished = false;
        ScheduledTaskManager.main.WaitFor(evilnessBaseState.time).Then(() =>
        {
            if ( _animator == null )
            {
                return;
            }
            // When another state took over during the wait, the item is still reported to the UI,
            // but no animation or effects play.
            if ( ownerStateMachine.currentState != evilnessBaseState )
            {
                NotifyUtil.SendNotifyToUI(UIMessageEnum.OnItemUsed, evilnessBaseState.itemType);
                return;
            }
            switch ( stateName )
            {
                case EvilnessStateEnum.HitByHitByLightningState:
                    hash = _action.hitByLightningHash;
                    // Blends in from another state but restarts from frame 0 when already in this
                    // one, so a repeated hit replays the clip.
                    if ( _animator.GetCurrentAnimatorStateInfo(0).nameHash != hash )
                    {
                        _action.HitByLightningCrossFade();
                    }
                    else
                    {
                        _action.HitByLightning();
                    }
                    break;
                case EvilnessStateEnum.HitByBowlingBallState:
                    hash = _action.hitByBowlingBallHash;
                    if ( _animator.GetCurrentAnimatorStateInfo(0).nameHash != hash )
                    {
                        _action.HitByBowlingBallCrossFade();
                    }
                    else
                    {
                        _action.HitByBowlingBall();
                    }
                    SoundManager.PlaySFX(SoundManager.LoadFromGroup("HitByPan"));
                    break;
                case EvilnessStateEnum.HitByCakeState:
                    hash = _action.hitByCakeHash;
                    if ( _animator.GetCurrentAnimatorStateInfo(0).nameHash != hash )
                    {
                        _action.HitByCakeCrossFade();
                    }
                    else
                    {
                        _action.HitByCake();
                    }
                    SoundManager.PlaySFX(SoundManager.LoadFromGroup("HitByCake"));
                    break;
                case EvilnessStateEnum.HitByPanState:
                    hash = _action.hitByPanHash;
                    if ( _animator.GetCurrentAnimatorStateInfo(0).nameHash != hash )
                    {
                        _action.HitByPanCrossFade();
                    }
                    else
                    {
                        _action.HitByPan();
                    }
                    SoundManager.PlaySFX(SoundManager.LoadFromGroup("HitByPan"));
                    break;
                // Slingshot hits reuse the pan animation and always blend, even if the pan clip is
                // already playing.
                case EvilnessStateEnum.HitBySlingShotState:
                    _action.HitByPanCrossFade();
                    hash = _action.hitByPanHash;

                    break;
                case EvilnessStateEnum.HitByMeteorState:
                    hash = _action.hitByMeteorHash;
                    if ( _animator.GetCurrentAnimatorStateInfo(0).nameHash != hash )
                    {
                        _action.HitByMeteorCrossFade();
                    }
                    else
                    {
                        _action.HitByMeteor();
                    }
                    break;
            }

            // Shared hit sound for every case, on top of the item sound that bowling ball, cake
            // and pan add.
            SoundManager.PlaySFX(SoundManager.LoadFromGroup("EvilnessHit"));
            if ( evilness.cameraShake != null )
            {
                // 30 shakes at amplitude 0.035; skipped when no cameraShake is assigned.
                evilness.cameraShake.shakeCount = 30;
                evilness.cameraShake.amplitude = 0.035f;
                evilness.cameraShake.Shake();
            }
            // Effect placed 1.7 units up and 1 unit toward negative z from the character's origin.
            EffectLibrary.GetInstance().Dizzy(evilness.transform.position + new Vector3(0, 1.7f, -1));
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnItemUsed, evilnessBaseState.itemType);

            // The two-frame wait gives the Play or CrossFade call time to take effect before the
            // hash is compared.
            ScheduledTaskManager.main.WaitForFrame(2).Then(() =>
            {
                CompareCurrentAnimator();
            });
        });
    }

    private void CompareCurrentAnimator()
    {
        if ( _animator == null )
        {
            return;
        }
        if ( ownerStateMachine.currentState != evilnessBaseState )
        {
            return;
        }
        // During a CrossFade the current state is still the old one, so this polls one frame at a
        // time until layer 0 reports hash.
        if ( _animator.GetCurrentAnimatorStateInfo(0).nameHash != hash )
        {
            ScheduledTaskManager.main.WaitForFrame(1).Then(() =>
            {
                CompareCurrentAnimator();
            });
        }
        else
        {
            AnimationNormalizedTime();
        }
    }

    private void AnimationNormalizedTime()
    {
        if ( _animator == null )
        {
            return;
        }
        if ( ownerStateMachine.currentState != evilnessBaseState)
        {
            return;
        }
        // normalizedTime counts loops, so up to 1 means the first play is not done: 0.6 polls
        // again, 1.02 ends it.
        if ( _animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1 )
        {
            ScheduledTaskManager.main.WaitForFrame(1).Then(() =>
            {
                AnimationNormalizedTime();
            });
        }
        else
        {
            if ( ownerStateMachine.currentState == evilnessBaseState )
            {
                // finished is set before the one-frame wait, and the sequence only advances if
                // this state is still current after it.
                evilnessBaseState.finished = true;
                ScheduledTaskManager.main.WaitForFrame(1).Then(() =>
                {
                    if ( ownerStateMachine.currentState == evilnessBaseState )
                    {
                        ownerStateMachine.GoToNextStateInSequecne();
                    }
                });
            }
        }
    }

    private void WaitPet()
    {
        if ( pet._petStateMachine.currentState.finished == false )
        {
            ScheduledTaskManager.main.WaitForFrame(1).Then(() =>
            {
                WaitPet();
            });
        }
        else
        {
            ScheduledTaskManager.main.WaitForFrame(1).Then(() =>
            {
                if ( ownerStateMachine.currentState == evilnessBaseState )
                {
                    ownerStateMachine.GoToNextStateInSequecne();
                }
            });
        }
    }
}
