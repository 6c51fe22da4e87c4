/// <summary>
/// Lightning item; OnEnter runs a PetFight behaviour like the throw states.
/// </summary>
[System.Serializable]
public class PetLightningState : PetBaseState
{
    public PetLightningState()
        : base()
    {
        this.stateName = StateEnum.LightningState;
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
