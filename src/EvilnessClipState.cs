using UnityEngine;

/// <summary>
/// A state that plays one clip of the enemy once, then the sequence moves on.
/// </summary>
[System.Serializable]
public abstract class EvilnessClipState : EvilnessBaseState
{
    private int _hash;
    private int _framesToWait;

    protected EvilnessClipState(EvilnessStateEnum name)
        : base()
    {
        this.stateName = name;
    }

    /// <summary>The clip's state hash.</summary>
    protected abstract int Hash { get; }
    /// <summary>Restarts the clip when it is already current.</summary>
    protected abstract void Play();
    /// <summary>Fades into the clip from another one.</summary>
    protected abstract void CrossFade();

    /// <summary>
    /// CrossFade when coming from another clip; Play restarts a clip that is already current.
    /// </summary>
    public override void OnEnter(object data)
    {
        finished = false;
        _hash = Hash;
        if (_animator.GetCurrentAnimatorStateInfo(0).nameHash != _hash)
        {
            CrossFade();
        }
        else
        {
            Play();
        }
        _framesToWait = 2;
    }

    /// <summary>
    /// After two frames, waits until the clip is current and normalizedTime has passed 1.
    /// </summary>
    public override void OnUpdate()
    {
        if (finished)
        {
            return;
        }
        if (_framesToWait > 0)
        {
            _framesToWait--;
            return;
        }
        AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
        if (info.nameHash == _hash && info.normalizedTime > 1)
        {
            finished = true;
            ownerStateMachine.GoToNextStateInSequecne();
        }
    }

    public override void OnExit()
    {
        ResetState();
    }
}
