using UnityEngine;

/// <summary>
/// Laughs at the hamster (tap cycle and idle gestures). Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessLaughAtHamsterState : EvilnessClipState
{
    public EvilnessLaughAtHamsterState()
        : base(EvilnessStateEnum.LaughAtHamsterState)
    {
    }

    protected override int Hash { get { return _action.laughAtHamsterHash; } }
    protected override void Play() { _action.LaughAtHamster(); }
    protected override void CrossFade() { _action.LaughAtHamsterCrossFade(); }
}
