/// <summary>
/// Pet win state. Entering plays the victory sound, then picks the cross-fade by level type:
/// WinCrossFade for battle levels, WinFrontCrossFade for all others. Exiting clears the stored data
/// object.
/// </summary>
[System.Serializable]
public class PetWinState : PetBaseState
{
    public PetWinState()
        : base()
    {
        this.stateName = StateEnum.WinState;
    }

    public override void OnUpdate()
    {
    }

    public override void OnEnter(object data)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("HamsterVictory"));
        if (TileGameManager.Instance.levelInfoData.levelType == LevelEnum.Battle)
        {
            _action.WinCrossFade();
        }
        else
        {
            _action.WinFrontCrossFade();
        }
    }

    public override void OnExit()
    {
        ResetState();
    }
}
