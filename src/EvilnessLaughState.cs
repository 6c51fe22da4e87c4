using UnityEngine;

/// <summary>
/// Laughs at the player's wrong move. Plays the clip once, then the sequence moves on.
/// </summary>
[System.Serializable]
public class EvilnessLaughState : EvilnessClipState
{
    public EvilnessLaughState()
        : base(EvilnessStateEnum.LaughState)
    {
    }

    protected override int Hash { get { return _action.laughHash; } }
    protected override void Play() { _action.Laugh(); }
    protected override void CrossFade() { _action.LaughCrossFade(); }
}
