/// <summary>
/// Idle: plays the idle clip (side-on in Battle levels, front elsewhere) and stays until another
/// sequence replaces it. It counts as finished from the start.
/// </summary>
[System.Serializable]
public class PetEmptyState : PetBaseState
{
    public PetEmptyState()
        : base()
    {
        this.stateName = StateEnum.EmptyState;
    }

    public override void OnEnter(object data)
    {
        finished = true;
        if (TileGameManager.Instance.levelInfoData.levelType == LevelEnum.Battle)
        {
            _action.IdleCrossFade();
        }
        else
        {
            _action.IdleFrontCrossFade();
        }
    }

    public override void OnExit()
    {
        ResetState();
    }
}
