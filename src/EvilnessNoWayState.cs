using UnityEngine;

/// <summary>
/// Head shake (tap cycle and idle gestures). Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessNoWayState : EvilnessBaseState
{
    private int _hash;
    private int _framesToWait;

    public EvilnessNoWayState()
        : base()
    {
        this.stateName = EvilnessStateEnum.NoWayState;
    }

    /// <summary>
    /// CrossFade when coming from another clip; Play restarts a clip that is already current.
    /// </summary>
    public override void OnEnter(object data)
    {
        finished = false;
        _hash = _action.noWayHash;
        if (_animator.GetCurrentAnimatorStateInfo(0).nameHash != _hash)
        {
            _action.NoWayCrossFade();
        }
        else
        {
            _action.NoWay();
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
