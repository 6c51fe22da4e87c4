/// <summary>
/// Pet state for a bowling-ball throw. Entering builds a PetFight behaviour over this state and
/// runs it; exiting clears the stored data object.
/// </summary>
[System.Serializable]
public class PetThrowBowlingBallState : PetBaseState
{
    public PetThrowBowlingBallState()
        : base()
    {
        this.stateName = StateEnum.ThrowBowlingBallState;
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
