/// <summary>
/// Lost level: plays the lose clip (side-on in Battle levels, front elsewhere) and stays, like
/// PetWinState.
/// </summary>
[System.Serializable]
public class PetLoose1State : PetBaseState
{
    public PetLoose1State()
        : base()
    {
        this.stateName = StateEnum.Loose1State;
    }

    public override void OnEnter(object data)
    {
        if (TileGameManager.Instance.levelInfoData.levelType == LevelEnum.Battle)
        {
            _action.Loose1CrossFade();
        }
        else
        {
            _action.LooseFront1CrossFade();
        }
    }

    public override void OnExit()
    {
        ResetState();
    }
}
