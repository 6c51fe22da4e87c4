/// <summary>
/// Hit by the pet's meteor: EvilnessBeHit waits the item's flight time (Evilness_meteor in
/// Time_Config, 0 without one), plays the reaction and reports the item to the UI.
/// </summary>
[System.Serializable]
public class EvilnessHitByMeteorState : EvilnessBaseState
{
    public EvilnessHitByMeteorState()
        : base()
    {
        this.stateName = EvilnessStateEnum.HitByMeteorState;
        this.itemType = ItemTypeEnum.Meteor;
    }

    public override void OnEnter(object data)
    {
        TimeData waitTime = ConfigContext.Instance.configFiles.WaitTime;
        time = waitTime != null ? waitTime.Evilness_meteor : 0;
        evilnessBehavior = new EvilnessBeHit(this);
        evilnessBehavior.Behavior();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
