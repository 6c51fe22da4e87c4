/// <summary>
/// Meteor item; OnEnter runs a PetFight behaviour like the throw states.
/// </summary>
[System.Serializable]
public class PetMeteorState : PetBaseState
{
    public PetMeteorState()
        : base()
    {
        this.stateName = StateEnum.MeteorState;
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
