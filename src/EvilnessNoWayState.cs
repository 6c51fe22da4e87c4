using UnityEngine;

/// <summary>
/// Head shake (tap cycle and idle gestures). Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessNoWayState : EvilnessClipState
{
    public EvilnessNoWayState()
        : base(EvilnessStateEnum.NoWayState)
    {
    }

    protected override int Hash { get { return _action.noWayHash; } }
    protected override void Play() { _action.NoWay(); }
    protected override void CrossFade() { _action.NoWayCrossFade(); }
}
