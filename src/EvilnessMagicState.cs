using UnityEngine;

/// <summary>
/// The enemy's attack on the hamster. It plays the magic clip and sends the magic effect from the
/// enemy; Pet.WaitForEvilness sees this state and plays the pet's hit. When the magic arrives
/// (Pet_beHit in Time_Config, 0 without one) the UI is told with OnEnemyAttack, which lowers the
/// hamster's health. This is sent even if another state has replaced this one meanwhile, so each
/// attack lands once. The sequence moves on after the clip.
/// </summary>
[System.Serializable]
public class EvilnessMagicState : EvilnessBaseState
{
    private int _hash;
    private int _framesToWait;

    public EvilnessMagicState()
        : base()
    {
        this.stateName = EvilnessStateEnum.MagicState;
    }

    public override void OnEnter(object data)
    {
        finished = false;
        _hash = _action.magicHash;
        if (_animator.GetCurrentAnimatorStateInfo(0).nameHash != _hash)
        {
            _action.MagicCrossFade();
        }
        else
        {
            _action.Magic();
        }
        _framesToWait = 2;

        // Placed like the dizzy effect: 1.7 up and 1 toward the camera from the enemy.
        EffectLibrary.GetInstance().EvilnessMagic(evilness.transform.position + new Vector3(0, 1.7f, -1));
        TimeData waitTime = ConfigContext.Instance.configFiles.WaitTime;
        time = waitTime != null ? waitTime.Pet_beHit : 0;
        ScheduledTaskManager.main.WaitFor(time).Then(() =>
        {
            NotifyUtil.SendNotifyToUI(UIMessageEnum.OnEnemyAttack);
        });
    }

    /// <summary>
    /// After two frames, waits until the clip is current and normalizedTime has passed 1.
    /// </summary>
    public override void OnUpdate()
    {
        if (finished)
        {
            return;
        }
        if (_framesToWait > 0)
        {
            _framesToWait--;
            return;
        }
        AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
        if (info.nameHash == _hash && info.normalizedTime > 1)
        {
            finished = true;
            ownerStateMachine.GoToNextStateInSequecne();
        }
    }

    public override void OnExit()
    {
        ResetState();
    }
}
