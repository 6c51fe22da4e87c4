using UnityEngine;

/// <summary>
/// The pet's battle actions. A throw state plays its throw clip and launches the item's effect
/// from the pet; the enemy's matching HitBy state reacts when the item lands. If the item's
/// attack will take the enemy's health to zero, enemyWillDie and enemyDying are set here, and
/// MenuPanel.OnItemUsed clears enemyDying once the health reaches zero. The hit state waits the
/// configured Pet_beHit time for the enemy's magic to arrive, then plays the hit. Either way the
/// sequence moves on once the clip has played through.
/// </summary>
public class PetFight : PetClipBehavior
{
    public PetFight(PetBaseState _petBaseState) : base(_petBaseState)
    {
    }

    public override void Behavior()
    {
        petBaseState.finished = false;
        if (stateName == StateEnum.HitState)
        {
            BeHit();
            return;
        }

        // Effects start 1.7 up and 1 toward the camera from the pet, like the enemy's dizzy effect.
        Vector3 from = pet.transform.position + new Vector3(0, 1.7f, -1);
        switch (stateName)
        {
            case StateEnum.ThrowCakeState:
                petBaseState.itemType = ItemTypeEnum.Cake;
                PlayClip(_action.throwCakeHash, _action.ThrowCake, _action.ThrowCakeCrossFade);
                effect.Cake(from);
                break;
            case StateEnum.ThrowPanState:
                petBaseState.itemType = ItemTypeEnum.FryingPan;
                PlayClip(_action.throwPanHash, _action.ThrowPan, _action.ThrowPanCrossFade);
                effect.Pan(from);
                break;
            case StateEnum.ThrowSlingShotState:
                petBaseState.itemType = ItemTypeEnum.SlingShot;
                PlayClip(_action.throwSlingShotHash, _action.ThrowSlingShot, _action.ThrowSlingShotCrossFade);
                break;
            case StateEnum.ThrowBowlingBallState:
                petBaseState.itemType = ItemTypeEnum.BowlingBall;
                PlayClip(_action.throwBowlingBallHash, _action.ThrowBowlingBall, _action.ThrowBowlingBallCrossFade);
                effect.BowlingBall(from);
                break;
            case StateEnum.LightningState:
                petBaseState.itemType = ItemTypeEnum.Lighting;
                PlayClip(_action.throwLightningHash, _action.ThrowLightning, _action.ThrowLightningCrossFade);
                effect.Lightning(from);
                break;
            case StateEnum.MeteorState:
                // The meteor is summoned with the same gesture as the lightning.
                petBaseState.itemType = ItemTypeEnum.Meteor;
                PlayClip(_action.throwLightningHash, _action.ThrowLightning, _action.ThrowLightningCrossFade);
                effect.Meteor(from);
                break;
            default:
                return;
        }

        float attackValue = ConfigContext.Instance.configFiles.scorePoint.GetAttackScoreByItemType(petBaseState.itemType);
        if (TileGameManager.Instance.enemyBlood - attackValue <= 0)
        {
            TileGameManager.Instance.enemyWillDie = true;
            TileGameManager.Instance.enemyDying = true;
        }
    }

    /// <summary>
    /// Without a Time_Config the hit plays at once.
    /// </summary>
    private void BeHit()
    {
        TimeData waitTime = ConfigContext.Instance.configFiles.WaitTime;
        float delay = waitTime != null ? waitTime.Pet_beHit : 0;
        ScheduledTaskManager.main.WaitFor(delay).Then(() =>
        {
            if (ownerStateMachine.currentState != petBaseState)
            {
                return;
            }
            PlayClip(_action.hitHash, _action.Hit, _action.HitCrossFade);
            effect.Dizzy(pet.transform.position + new Vector3(0, 1.7f, -1));
        });
    }
}
