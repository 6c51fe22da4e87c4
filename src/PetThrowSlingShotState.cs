/// <summary>
/// Pet state for a slingshot throw. Entering builds a PetFight behaviour over this state and runs
/// it; exiting clears the stored data object.
/// </summary>
[System.Serializable]
public class PetThrowSlingShotState : PetBaseState
{
    public PetThrowSlingShotState()
        : base()
    {
        this.stateName = StateEnum.ThrowSlingShotState;
    }

    public override void OnUpdate()
    {
    }

    public override void OnEnter(object data)
    {
        petBehavior = new PetFight(this);
        petBehavior.Behavior();
    }

    public override void OnExit()
    {
        ResetState();
    }


}
