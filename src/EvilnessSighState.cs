using UnityEngine;

/// <summary>
/// Sighs at the player's combo. Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessSighState : EvilnessBaseState
{
    private int _hash;
    private int _framesToWait;

    public EvilnessSighState()
        : base()
    {
        this.stateName = EvilnessStateEnum.SighState;
    }

    /// <summary>
    /// CrossFade when coming from another clip; Play restarts a clip that is already current.
    /// </summary>
    public override void OnEnter(object data)
    {
        finished = false;
        _hash = _action.sighHash;
        if (_animator.GetCurrentAnimatorStateInfo(0).nameHash != _hash)
        {
            _action.SighCrossFade();
        }
        else
        {
            _action.Sigh();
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
