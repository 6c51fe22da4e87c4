/// <summary>
/// The enemy has lost: plays the lose clip and stays.
/// </summary>
[System.Serializable]
public class EvilnessLoose1State : EvilnessBaseState
{
    public EvilnessLoose1State()
        : base()
    {
        this.stateName = EvilnessStateEnum.Loose1State;
    }

    public override void OnEnter(object data)
    {
        _action.Loose1CrossFade();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
