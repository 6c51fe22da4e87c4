/// <summary>
/// Sad while the continue offer is shown in a Battle level; stays until Idle (after a
/// resurrection) or Loose replaces it.
/// </summary>
[System.Serializable]
public class PetDepressionState : PetBaseState
{
    public PetDepressionState()
        : base()
    {
        this.stateName = StateEnum.DepressionState;
    }

    public override void OnEnter(object data)
    {
        _action.DepressionFade();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
