/// <summary>
/// The pet is hit by the enemy's magic; OnEnter runs a PetFight behaviour, which waits Pet_beHit,
/// plays the hit and returns to idle.
/// </summary>
[System.Serializable]
public class PetHitState : PetBaseState
{
    public PetHitState()
        : base()
    {
        this.stateName = StateEnum.HitState;
    }

    public override void OnEnter(object data)
    {
        petBehavior = new PetFight(this);
        petBehavior.Behavior();
    }

    public override void OnExit()
    {
        ResetState();
    }
}
