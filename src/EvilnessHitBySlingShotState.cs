/// <summary>
/// Hit by the pet's slingshot: EvilnessBeHit waits the item's flight time (Evilness_slingShot in
/// Time_Config, 0 without one), plays the reaction and reports the item to the UI.
/// </summary>
[System.Serializable]
public class EvilnessHitBySlingShotState : EvilnessBaseState
{
    public EvilnessHitBySlingShotState()
        : base()
    {
        this.stateName = EvilnessStateEnum.HitBySlingShotState;
        this.itemType = ItemTypeEnum.SlingShot;
    }

    public override void OnEnter(object data)
    {
        TimeData waitTime = ConfigContext.Instance.configFiles.WaitTime;
        time = waitTime != null ? waitTime.Evilness_slingShot : 0;
        evilnessBehavior = new EvilnessBeHit(this);
        evilnessBehavior.Behavior();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
