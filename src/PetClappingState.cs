/// <summary>
/// Clap for a combo of 2; OnEnter runs a PetNormalBehavior, which returns to idle after the clip.
/// </summary>
[System.Serializable]
public class PetClappingState : PetBaseState
{
    public PetClappingState()
        : base()
    {
        this.stateName = StateEnum.ClappingState;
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
