using UnityEngine;

/// <summary>
/// Plain hit reaction, with no item. Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessHitState : EvilnessClipState
{
    public EvilnessHitState()
        : base(EvilnessStateEnum.HitState)
    {
    }

    protected override int Hash { get { return _action.hitHash; } }
    protected override void Play() { _action.Hit(); }
    protected override void CrossFade() { _action.HitCrossfade(); }
}
