using UnityEngine;

/// <summary>
/// Idle gesture 1. Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessPerf1State : EvilnessClipState
{
    public EvilnessPerf1State()
        : base(EvilnessStateEnum.Perf1State)
    {
    }

    protected override int Hash { get { return _action.perf1Hash; } }
    protected override void Play() { _action.Perf1(); }
    protected override void CrossFade() { _action.Perf1CrossFade(); }
}
