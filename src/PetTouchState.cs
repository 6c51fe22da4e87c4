/// <summary>
/// Pet touch state. Entering builds a PetNormalBehavior over this state and runs it; exiting clears
/// the stored data object.
/// </summary>
[System.Serializable]
public class PetTouchState : PetBaseState
{
    private Task _rou;

    public PetTouchState()
        : base()
    {
        this.stateName = StateEnum.TouchState;
    }

    public override void OnUpdate()
    {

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
