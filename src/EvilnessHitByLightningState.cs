/// <summary>
/// Hit by the pet's lightning: EvilnessBeHit waits the item's flight time (Evilness_lightning in
/// Time_Config, 0 without one), plays the reaction and reports the item to the UI.
/// </summary>
[System.Serializable]
public class EvilnessHitByLightningState : EvilnessBaseState
{
    public EvilnessHitByLightningState()
        : base()
    {
        this.stateName = EvilnessStateEnum.HitByHitByLightningState;
        this.itemType = ItemTypeEnum.Lighting;
    }

    public override void OnEnter(object data)
    {
        TimeData waitTime = ConfigContext.Instance.configFiles.WaitTime;
        time = waitTime != null ? waitTime.Evilness_lightning : 0;
        evilnessBehavior = new EvilnessBeHit(this);
        evilnessBehavior.Behavior();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
