using UnityEngine;

/// <summary>
/// Reaction to the fifth tap on the enemy. Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessTouchedState : EvilnessClipState
{
    public EvilnessTouchedState()
        : base(EvilnessStateEnum.TouchedState)
    {
    }

    protected override int Hash { get { return _action.touchedHash; } }
    protected override void Play() { _action.Touch(); }
    protected override void CrossFade() { _action.TouchCrossFade(); }
}
