using UnityEngine;

/// <summary>
/// Sighs at the player's combo. Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessSighState : EvilnessClipState
{
    public EvilnessSighState()
        : base(EvilnessStateEnum.SighState)
    {
    }

    protected override int Hash { get { return _action.sighHash; } }
    protected override void Play() { _action.Sigh(); }
    protected override void CrossFade() { _action.SighCrossFade(); }
}
