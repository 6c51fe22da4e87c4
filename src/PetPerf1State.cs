/// <summary>
/// Idle gesture 1; OnEnter runs a PetNormalBehavior, which returns to idle after the clip.
/// </summary>
[System.Serializable]
public class PetPerf1State : PetBaseState
{
    public PetPerf1State()
        : base()
    {
        this.stateName = StateEnum.Perf1State;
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
