using UnityEngine;

/// <summary>
/// Idle gesture 2. Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessPerf2State : EvilnessBaseState
{
    private int _hash;
    private int _framesToWait;

    public EvilnessPerf2State()
        : base()
    {
        this.stateName = EvilnessStateEnum.Perf2State;
    }

    /// <summary>
    /// CrossFade when coming from another clip; Play restarts a clip that is already current.
    /// </summary>
    public override void OnEnter(object data)
    {
        finished = false;
        _hash = _action.perf2Hash;
        if (_animator.GetCurrentAnimatorStateInfo(0).nameHash != _hash)
        {
            _action.Perf2CrossFade();
        }
        else
        {
            _action.Perf2();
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
