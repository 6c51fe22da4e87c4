/// <summary>
/// Hit by the pet's bowling ball: EvilnessBeHit waits the item's flight time (Evilness_bowlingBall in
/// Time_Config, 0 without one), plays the reaction and reports the item to the UI.
/// </summary>
[System.Serializable]
public class EvilnessHitByBowlingBallState : EvilnessBaseState
{
    public EvilnessHitByBowlingBallState()
        : base()
    {
        this.stateName = EvilnessStateEnum.HitByBowlingBallState;
        this.itemType = ItemTypeEnum.BowlingBall;
    }

    public override void OnEnter(object data)
    {
        TimeData waitTime = ConfigContext.Instance.configFiles.WaitTime;
        time = waitTime != null ? waitTime.Evilness_bowlingBall : 0;
        evilnessBehavior = new EvilnessBeHit(this);
        evilnessBehavior.Behavior();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
