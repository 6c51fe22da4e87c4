/// <summary>
/// Hit by the pet's cake: EvilnessBeHit waits the item's flight time (Evilness_cake in
/// Time_Config, 0 without one), plays the reaction and reports the item to the UI.
/// </summary>
[System.Serializable]
public class EvilnessHitByCakeState : EvilnessBaseState
{
    public EvilnessHitByCakeState()
        : base()
    {
        this.stateName = EvilnessStateEnum.HitByCakeState;
        this.itemType = ItemTypeEnum.Cake;
    }

    public override void OnEnter(object data)
    {
        TimeData waitTime = ConfigContext.Instance.configFiles.WaitTime;
        time = waitTime != null ? waitTime.Evilness_cake : 0;
        evilnessBehavior = new EvilnessBeHit(this);
        evilnessBehavior.Behavior();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
