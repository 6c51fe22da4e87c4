/// <summary>
/// Hit by the pet's frying pan: EvilnessBeHit waits the item's flight time (Evilness_pan in
/// Time_Config, 0 without one), plays the reaction and reports the item to the UI.
/// </summary>
[System.Serializable]
public class EvilnessHitByPanState : EvilnessBaseState
{
    public EvilnessHitByPanState()
        : base()
    {
        this.stateName = EvilnessStateEnum.HitByPanState;
        this.itemType = ItemTypeEnum.FryingPan;
    }

    public override void OnEnter(object data)
    {
        TimeData waitTime = ConfigContext.Instance.configFiles.WaitTime;
        time = waitTime != null ? waitTime.Evilness_pan : 0;
        evilnessBehavior = new EvilnessBeHit(this);
        evilnessBehavior.Behavior();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
