using UnityEngine;

/// <summary>
/// Idle gesture 2. Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessPerf2State : EvilnessClipState
{
    public EvilnessPerf2State()
        : base(EvilnessStateEnum.Perf2State)
    {
    }

    protected override int Hash { get { return _action.perf2Hash; } }
    protected override void Play() { _action.Perf2(); }
    protected override void CrossFade() { _action.Perf2CrossFade(); }
}
