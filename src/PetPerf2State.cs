/// <summary>
/// Idle gesture 2; OnEnter runs a PetNormalBehavior, which returns to idle after the clip.
/// </summary>
[System.Serializable]
public class PetPerf2State : PetBaseState
{
    public PetPerf2State()
        : base()
    {
        this.stateName = StateEnum.Perf2State;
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
