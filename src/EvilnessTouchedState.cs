using UnityEngine;

/// <summary>
/// Reaction to the fifth tap on the enemy. Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessTouchedState : EvilnessBaseState
{
    private int _hash;
    private int _framesToWait;

    public EvilnessTouchedState()
        : base()
    {
        this.stateName = EvilnessStateEnum.TouchedState;
    }

    /// <summary>
    /// CrossFade when coming from another clip; Play restarts a clip that is already current.
    /// </summary>
    public override void OnEnter(object data)
    {
        finished = false;
        _hash = _action.touchedHash;
        if (_animator.GetCurrentAnimatorStateInfo(0).nameHash != _hash)
        {
            _action.TouchCrossFade();
        }
        else
        {
            _action.Touch();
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
