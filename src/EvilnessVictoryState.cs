/// <summary>
/// The enemy has won: plays the victory clip and stays.
/// </summary>
[System.Serializable]
public class EvilnessVictoryState : EvilnessBaseState
{
    public EvilnessVictoryState()
        : base()
    {
        this.stateName = EvilnessStateEnum.VictoryState;
    }

    public override void OnEnter(object data)
    {
        _action.VictoryCrossFade();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
