/// <summary>
/// Head shake after a wrong move; OnEnter runs a PetNormalBehavior, which returns to idle after the
/// clip.
/// </summary>
[System.Serializable]
public class PetNodNoState : PetBaseState
{
    public PetNodNoState()
        : base()
    {
        this.stateName = StateEnum.NoWayState;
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
