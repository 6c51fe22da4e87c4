using UnityEngine;

/// <summary>
/// A pet behaviour that plays one clip and moves the sequence on once the clip has played through.
/// </summary>
public abstract class PetClipBehavior : PetBehavior
{
    protected PetClipBehavior(PetBaseState _petBaseState) : base(_petBaseState)
    {
    }

    /// <summary>
    /// CrossFade when coming from another clip; Play restarts a clip that is already current. Two
    /// frames let the CrossFade become the current state before its hash is checked.
    /// </summary>
    protected void PlayClip(int clipHash, System.Action play, System.Action crossFade)
    {
        hash = clipHash;
        if (_animator.GetCurrentAnimatorStateInfo(0).nameHash != hash)
        {
            crossFade();
        }
        else
        {
            play();
        }
        ScheduledTaskManager.main.WaitForFrame(2).Then(() =>
        {
            CompareCurrentAnimator();
        });
    }

    /// <summary>
    /// Polls each frame until the clip is current; stops if the state was replaced.
    /// </summary>
    private void CompareCurrentAnimator()
    {
        if (ownerStateMachine.currentState != petBaseState)
        {
            return;
        }
        if (_animator.GetCurrentAnimatorStateInfo(0).nameHash != hash)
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

    /// <summary>
    /// normalizedTime passes 1 at the end of the first loop, so the clip plays fully once.
    /// </summary>
    private void AnimationNormalizedTime()
    {
        if (ownerStateMachine.currentState != petBaseState)
        {
            return;
        }
        if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
        {
            ScheduledTaskManager.main.WaitForFrame(1).Then(() =>
            {
                AnimationNormalizedTime();
            });
        }
        else
        {
            petBaseState.finished = true;
            ScheduledTaskManager.main.WaitForFrame(1).Then(() =>
            {
                if (ownerStateMachine.currentState == petBaseState)
                {
                    ownerStateMachine.GoToNextStateInSequecne();
                }
            });
        }
    }
}
