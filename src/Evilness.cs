/*
 * Turns input and game events into single-state reaction sequences on the EvilnessStateMachine
 * found on the same GameObject. Taps on the EnemyCollider cycle through five ambient reactions, an
 * idle timer picks random ones, Combo plays Sigh, Play drains queued item hits in order, and Loose
 * and OnWin end the round. The attack flag ties ShootWithStich, Combo and Attack together: it
 * blocks combos until Attack, polling every frame, finds an interruptible state and starts Magic.
 * Awake prepares the animator, counters and item queue; Start caches the state machine, which Init
 * then uses to link a Pet on battle levels.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Evilness : Actor
{
    /// <summary>
    /// Overwritten in Start by GetComponent, so any value set on the serialized field is replaced
    /// by the component on the same GameObject; Init and every state starter dereference it.
    /// </summary>
    public EvilnessStateMachine _evilnessStateMachine;
    GameObject Evilness_Lord;
    void Awake()
    {
        animator = GetComponent< Animator >();
        // Checking layerCount keeps layer index 1 in range; when a second layer exists it gets
        // full weight.
        if ( animator.layerCount >= 2 )
        {
            animator.SetLayerWeight(1, 1 );
        }
        // Tap counter for TouchActor; starting at 0 makes the first tap select case 1.
        _randomState = 0;
        time = 5;
        // Play drains this queue front to back.
        itemTypeSequence = new System.Collections.Generic.Queue<ItemTypeEnum>();
    }
    void Start()
    {
        // Init reads this field, so Init must run after Start or it dereferences null.
        _evilnessStateMachine = GetComponent<EvilnessStateMachine>();
        Evilness_Lord = gameObject;
    }
    public void Init()
    {
        // Pet linking only happens on battle levels; elsewhere _pet keeps whatever it already
        // held.
        if ( TileGameManager.Instance.levelInfoData.levelType == LevelEnum.Battle )
        {
            // GetComponentInChildren also checks root itself and skips inactive objects, so the
            // first active Pet found is used.
            _evilnessStateMachine._pet = root.GetComponentInChildren<Pet>();
            if ( _evilnessStateMachine._pet == null )
            {
                return;
            }
            // Cross-links both ways so pet states can reach this actor and this state machine;
            // skipped entirely when no Pet was found.
            _evilnessStateMachine._pet._petStateMachine._evilness = this;
            _evilnessStateMachine._pet._evilnessStateMachine = _evilnessStateMachine;
        }
    }

    protected override void TouchActor()
    {
        // Only the frame the left button goes down counts, so holding the button does not repeat
        // the reaction.
        if ( Input.GetMouseButtonDown( 0 ) )
        {
            // Taps are ignored while any reaction is playing; the machine has to be back in
            // EmptyState first.
            if ( _evilnessStateMachine.currentStateName != EvilnessStateEnum.EmptyState )
            {
                return;
            }
            if ( _playerCamera != null )
            {
                Ray ray = _playerCamera.ScreenPointToRay( Input.mousePosition );
                RaycastHit rayHit;
                // Ray length is 2000 units, and the hit object's name must be exactly
                // "EnemyCollider", so renaming that collider stops taps from reacting.
                if ( Physics.Raycast( ray, out rayHit, 2000 ) && rayHit.transform.name == "EnemyCollider" )
                {
                    // Tap cycle example: taps one to five play Perf2, LaughAtHamster, Perf1,
                    // NodNo, Touched; after the fifth the counter returns to 0, so the sixth tap
                    // plays Perf2 again.
                    _randomState ++;
                    time = 5;
                    FreeTimeAction( _randomState );
                    // The reset comes after FreeTimeAction so the value 5 still reaches the
                    // Touched case.
                    if ( _randomState >= 5 )
                    {
                        _randomState = 0;
                    }
                }
            }
        }
    }
    public override void FreeTimeAction(int a)
    {
        // Values outside 1 to 5 start nothing.
        switch ( a )
        {
            case 1:
                Perf2();
                break;
            case 3:
                Perf1();
                break;
            case 5:
                Touched();
                break;
            case 4:
                NodNo();
                break;
            case 2:
                LaughAtHamster();
                break;
        }
    }

    /// <summary>
    /// The timer only counts down while idle; any other state re-rolls it on every call, so after a
    /// reaction ends at least 6 seconds pass before a random one fires.
    /// </summary>
    public override void RandomAction()
    {
        if ( _evilnessStateMachine.currentStateName == EvilnessStateEnum.EmptyState )
        {
            randomTime -= Time.deltaTime;
            if ( randomTime <= 0 )
            {
                // Integer Random.Range excludes its max: the next wait is 7 to 14 seconds and the
                // action is 1 to 4, so Touched (5) is reachable only by tapping.
                randomTime = Random.Range( 7, 15 );
                FreeTimeAction( Random.Range( 1, 5 ) );
            }
        }
        else
        {
            // Float Random.Range includes both ends, giving 6 to 15 seconds.
            randomTime = Random.Range( 6f, 15f );
        }
    }
    
    public override void PlayAnimation()
    {
    }

    public override void Combo(int combo)
    {
        // The same eight idle or ambient states Attack treats as interruptible; in any other
        // state, such as the hit, Victory and Loose states, the combo is ignored.
        if ( _evilnessStateMachine.currentStateName != EvilnessStateEnum.EmptyState 
             && _evilnessStateMachine.currentStateName != EvilnessStateEnum.SighState 
             && _evilnessStateMachine.currentStateName != EvilnessStateEnum.Perf1State 
             && _evilnessStateMachine.currentStateName != EvilnessStateEnum.Perf2State 
             && _evilnessStateMachine.currentStateName != EvilnessStateEnum.TouchedState 
             && _evilnessStateMachine.currentStateName != EvilnessStateEnum.LaughAtHamsterState 
             && _evilnessStateMachine.currentStateName != EvilnessStateEnum.NoWayState
             && _evilnessStateMachine.currentStateName != EvilnessStateEnum.LaughState )
        {
            return;
        }

        // While an attack is pending, set by ShootWithStich and cleared by Attack, combos do
        // nothing.
        if ( attack )
        {
            return;
        }

        // Only combo values 2 and 4 react, both with Sigh; a combo of 3 or 5 starts nothing.
        if (combo == 2)
        {
            Sigh();
        }
        else if (combo == 4)
        {
            Sigh();
        }
    }

    public override void Play()
    {
        // Count is read once, so the loop performs exactly that many dequeues and empties the
        // queue as it stood on entry.
        int count = itemTypeSequence.Count;
        if (count == 0)
            return;
        for (int i = 1; i<= count ; i++ )
        {
            ItemTypeEnum type = itemTypeSequence.Dequeue();
            // Each item starts its own one-state sequence in queue order; a type without a case is
            // dequeued and dropped.
            switch (type)
            {
                case ItemTypeEnum.Cake:
                    HitByCake();
                    break;
                case ItemTypeEnum.FryingPan:
                    HitByPan();
                    break;
                case ItemTypeEnum.Lighting:
                    HitByLightning();
                    break;
                case ItemTypeEnum.BowlingBall:
                    HitByBowlingBall();
                    break;
                case ItemTypeEnum.SlingShot:
                    HitBySlingShot();
                    break;
                case ItemTypeEnum.Meteor:
                    HitByMeteor();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Interrupt level Ignored here, unlike the Interrupt level every other starter in this class
    /// uses.
    /// </summary>
    public void Loose()
    {
        // Each starter follows the same shape: a fresh empty StateDataObject, a collection holding
        // one new state, that state's interrupt level, then StartSequenceCollection.
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessLoose1State hasWon = new EvilnessLoose1State();
        hasWon.interrupt = InterruptLevelEnum.Ignored;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }

    /// <summary>
    /// Starts the Victory state with the Interrupt level.
    /// </summary>
    public void OnWin()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessVictoryState hasWon = new EvilnessVictoryState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }

    /// <summary>
    /// Case 5 of FreeTimeAction; the random timer cannot select it.
    /// </summary>
    public void Touched()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessTouchedState authorState = new EvilnessTouchedState();
        authorState.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(authorState);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }

    /// <summary>
    /// Case 3 of FreeTimeAction, by tap or by the random timer.
    /// </summary>
    public void Perf1()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessPerf1State hasWon = new EvilnessPerf1State();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }

    /// <summary>
    /// Case 1 of FreeTimeAction, so it is the first tap reaction.
    /// </summary>
    public void Perf2()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessPerf2State hasWon = new EvilnessPerf2State();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }

    /// <summary>
    /// Starts the NoWay state; case 4 of FreeTimeAction.
    /// </summary>
    public void NodNo()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessNoWayState hasWon = new EvilnessNoWayState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }

    void Laugh()
    {
        // Unlike the other starters, Laugh only starts from EmptyState, so it never cuts into a
        // reaction already playing.
        if ( _evilnessStateMachine.currentStateName != EvilnessStateEnum.EmptyState )
        {
            return;
        }
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessLaughState hasWon = new EvilnessLaughState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }

    void WrongMove()
    {
        Laugh();
    }
    /// <summary>
    /// Started by Attack once the machine is in one of the interruptible states.
    /// </summary>
    void Magic()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessMagicState hasWon = new EvilnessMagicState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }

    /// <summary>
    /// Marks the attack pending at once, so Combo is blocked through the 0.5 second wait before
    /// CanAttack is passed to WaitForMatch1.
    /// </summary>
    void ShootWithStich()
    {
        attack = true;
        ScheduledTaskManager.main.WaitFor(0.5f).Then(() =>
        {
            WaitForMatch1(CanAttack, null);
        });
    }

    /// <summary>
    /// Rechecks attack so a callback arriving after Attack already cleared the flag starts nothing.
    /// </summary>
    public void CanAttack()
    {
        if (attack)
        {
            Attack();
        }
    }

    /// <summary>
    /// Reschedules itself one frame later until the machine is in one of the eight interruptible
    /// states, then starts Magic and clears attack.
    /// </summary>
    public void Attack()
    {
        ScheduledTaskManager.main.WaitForFrame(1).Then(() =>
        {
            if ( _evilnessStateMachine.currentStateName == EvilnessStateEnum.EmptyState 
                 || _evilnessStateMachine.currentStateName == EvilnessStateEnum.LaughAtHamsterState
                 || _evilnessStateMachine.currentStateName == EvilnessStateEnum.LaughState
                 || _evilnessStateMachine.currentStateName == EvilnessStateEnum.NoWayState
                 || _evilnessStateMachine.currentStateName == EvilnessStateEnum.Perf1State
                 || _evilnessStateMachine.currentStateName == EvilnessStateEnum.Perf2State
                 || _evilnessStateMachine.currentStateName == EvilnessStateEnum.SighState
                 || _evilnessStateMachine.currentStateName == EvilnessStateEnum.TouchedState )
            {
                // When enemyWillDie is set, nothing starts and no retry is scheduled, so attack
                // stays true and Combo keeps returning early.
                if (!TileGameManager.Instance.enemyWillDie)
                {
                    Magic();
                    attack = false;
                }
            }
            else if ( _evilnessStateMachine.currentStateName != EvilnessStateEnum.VictoryState 
                 && _evilnessStateMachine.currentStateName != EvilnessStateEnum.Loose1State
                 && _evilnessStateMachine.currentStateName != EvilnessStateEnum.Loose2State)
            {
                // Hit and other busy states keep polling; in Victory, Loose1 or Loose2 polling
                // stops and attack stays true.
                Attack();
            }
        });
    }

    /// <summary>
    /// Case 2 of FreeTimeAction.
    /// </summary>
    void LaughAtHamster()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessLaughAtHamsterState hasWon = new EvilnessLaughAtHamsterState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }

    /// <summary>
    /// Started by Play for BowlingBall items; the other HitBy starters below map to their item
    /// types the same way.
    /// </summary>
    void HitByBowlingBall()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessHitByBowlingBallState hasWon = new EvilnessHitByBowlingBallState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }
    void HitByCake()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessHitByCakeState evilnessHit = new EvilnessHitByCakeState();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        evilnessHit.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(evilnessHit);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }
    void HitByPan()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessHitByPanState hasWon = new EvilnessHitByPanState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }
    void HitBySlingShot()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessHitBySlingShotState hasWon = new EvilnessHitBySlingShotState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }
    void HitByMeteor()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessHitByMeteorState hasWon = new EvilnessHitByMeteorState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }
    void HitByLightning()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessHitByLightningState hasWon = new EvilnessHitByLightningState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }
    void Hit()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessHitState hasWon = new EvilnessHitState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }
    /// <summary>
    /// Reached from Combo values 2 and 4.
    /// </summary>
    void Sigh()
    {
        StateDataObject stateData = new StateDataObject();
        EvilnessStateCollection evilnessStateCollection = new EvilnessStateCollection();
        EvilnessSighState hasWon = new EvilnessSighState();
        hasWon.interrupt = InterruptLevelEnum.Interrupt;
        evilnessStateCollection.AddState(hasWon);
        _evilnessStateMachine.StartSequenceCollection(evilnessStateCollection, stateData);
    }
    void OnDestroy()
    {
    }
}
