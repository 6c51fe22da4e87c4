/// <summary>
/// Cheer for a combo of 4; OnEnter runs a PetNormalBehavior, which returns to idle after the clip.
/// </summary>
[System.Serializable]
public class PetCheerState : PetBaseState
{
    public PetCheerState()
        : base()
    {
        this.stateName = StateEnum.CheerState;
    }

    public override void OnEnter(object data)
    {
        petBehavior = new PetNormalBehavior(this);
        petBehavior.Behavior();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
