/*
 * Turns game events into pet animation states: match combos, taps on the pet, an idle countdown
 * and a queue of used items. Each trigger builds a one-state sequence and starts it on the
 * PetStateMachine found in Awake. Awake must run before Init and before any action method, since
 * they all use _petStateMachine. In battle levels Init links the pet and the enemy's
 * EvilnessStateMachine, which the Dizzy, CanBeHit and WaitForEvilness chain polls until the enemy
 * casts or the round ends.
 */
using UnityEngine;
using System.Collections;
using LibraryExtension.Com.Telvatro.Tween;
using System.Collections.Generic;

[System.Serializable]
public class Pet : Actor {

    public PetStateMachine 		_petStateMachine;
    public EvilnessStateMachine	_evilnessStateMachine;

	/// <summary>
	/// Name of the collider a tap must hit to count as touching the pet; Start sets it from the
	/// level type.
	/// </summary>
	string	choose; // choose touched Collider

	public Pet() {
	}

	/// <summary>
	/// Layer 1 gets full weight only when the controller has at least two layers, because
	/// SetLayerWeight needs that index to exist.
	/// </summary>
	void Awake(){
		animator = GetComponent<Animator> ();
		time = 5.0f;
		if(animator.layerCount >= 2)
		{
			animator.SetLayerWeight(1,1.0f);
		}
				
		_petStateMachine = GetComponent<PetStateMachine>();
		_randomState = 0;
				
		itemTypeSequence = new Queue<ItemTypeEnum>();
	}

	void Start()
	{
		if(ConditionConfig.Instance.levelType == LevelEnum.Battle)
		{
			
			choose = "PetCollider";
		}
		else
		{
			choose = "MiddleCollider";
		}
	}
	
	/// <summary>
	/// Both links are made only in battle levels, and only when an EvilnessStateMachine exists
	/// under root. If none is found the method returns with nothing linked, and WaitForEvilness
	/// would then have no state machine to read.
	/// </summary>
	public void Init(){
		if (TileGameManager.Instance.levelInfoData.levelType == LevelEnum.Battle)
		{
			_evilnessStateMachine = root.GetComponentInChildren<EvilnessStateMachine>();
			if(_evilnessStateMachine == null)
			{
				return;
			}
			_petStateMachine._evilness = _evilnessStateMachine._evilness;
			_evilnessStateMachine._pet = this;
		}
	}

	/// <summary>
	/// Reacts only while the pet is in one of the listed ambient states and not inside the attack
	/// sequence that Dizzy starts. The count must match exactly: 2 plays Clapping unless the pet is
	/// already clapping, 4 plays Cheer, and any other count, such as 3 or 5, does nothing.
	/// </summary>
	public override void Combo(int combo) {
		if(	_petStateMachine.currentStateName != StateEnum.EmptyState		&&
		   	_petStateMachine.currentStateName != StateEnum.ClappingState	&& 
			_petStateMachine.currentStateName != StateEnum.Perf1State		&& 
			_petStateMachine.currentStateName != StateEnum.Perf2State		&&
		   	_petStateMachine.currentStateName != StateEnum.TouchState		&&
			_petStateMachine.currentStateName != StateEnum.NoWayState)
		{
			return;
		}

		if(attack) 
		{
			return;
		}
		
		if(combo == 2)
		{
			if (_petStateMachine.currentStateName == StateEnum.ClappingState)
			{
				return;
			}
			Clapping();
		}
		else if(combo == 4)
		{
			Cheer();
		}
		
	}

	/// <summary>
	/// Only a left-button press while the pet is in EmptyState is tested, with a ray of up to 2000
	/// units from the player camera. Each hit on the chosen collider increments _randomState before
	/// dispatch. Starting from 0, successive taps give 1 for Perf2, 2 for Perf1 and 3 for Touch,
	/// and then the counter wraps back to 0.
	/// </summary>
	protected override void TouchActor() {
		if(Input.GetMouseButtonDown(0))
		{
			if(_petStateMachine.currentState.stateName != StateEnum.EmptyState)
			{
				return;
			}

			if(_playerCamera!=null)
			{
				Ray ray = _playerCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit, 2000))
				{
					if(hit.transform.name == choose)
					{
						_randomState++;
						time = 5.0f;

						FreeTimeAction(_randomState);
						
						if(_randomState>= 3)
						{
							_randomState = 0;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// randomTime counts down only while the pet is in EmptyState. Any other state keeps refilling
	/// it with a float from 8 to 11 seconds, so the countdown starts fresh each time the pet
	/// returns to idle.
	/// </summary>
	public override void RandomAction() {
		if(_petStateMachine.currentStateName == StateEnum.EmptyState)
		{
			randomTime -= Time.deltaTime;
			if(randomTime <= 0)
			{
				// Integer Random.Range leaves out its maximum. The next delay is a whole number
				// from 7 to 14 seconds, and i is 1 or 2, so the idle timer only ever picks Perf2
				// or Perf1, never Touch.
				randomTime = Random.Range(7,15);
				int i = Random.Range(1,3);
				FreeTimeAction(i);
			}
		}
		else
		{
			randomTime = Random.Range(8.0f,11.0f);
		}
	}
	
	/// <summary>
	/// Any value other than 1, 2 or 3 is ignored.
	/// </summary>
	public override void FreeTimeAction(int a){
		switch(a){
		case 1:
         	Perf2();
            break;    
        case 3:
            Touch();
            break;
		case 2:
			Perf1();
			break;
		}
	}

	public override void PlayAnimation ()
	{}

	/// <summary>
	/// The count is read first, so exactly that many items are dequeued; anything enqueued during
	/// the loop waits for the next call. Each item starts its own state sequence except Heart. Item
	/// types the switch does not list are dequeued and dropped.
	/// </summary>
	public override void Play() {
		int count = itemTypeSequence.Count;
		if(count == 0)
		{
			return;
		}

		for(int i = 1; i<=count;i++)
		{
			ItemTypeEnum temp = itemTypeSequence.Dequeue();
			switch(temp)
			{
				case ItemTypeEnum.BowlingBall:
					ThrowBowlingBall();
					break;
				case ItemTypeEnum.Cake:
					ThrowCake();
					break;
				case ItemTypeEnum.FryingPan:
					ThrowPan();
					break;
				case ItemTypeEnum.Lighting:
					Lightning();
					break;
				case ItemTypeEnum.SlingShot:
					Slingshot();
					break;
				case ItemTypeEnum.Meteor:
					Meteor();
					break;
				case ItemTypeEnum.Heart:
					Heart();
					break;
			}
		}
	}
	
	/// <summary>
	/// The action methods below share one pattern: a new StateDataObject and a PetStateCollection2
	/// holding a single new state marked Interrupt, passed to StartSequenceCollection. Idle returns
	/// early when the pet is already in EmptyState.
	/// </summary>
	void Idle()
	{
		if(_petStateMachine.currentStateName == StateEnum.EmptyState)
		{
			return;
		}
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetEmptyState state = new PetEmptyState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	}
	
	void Clapping(){
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetClappingState state = new PetClappingState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	}

	void Cheer(){
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetCheerState state = new PetCheerState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	}

	public void Touch() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetTouchState state = new PetTouchState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	}
	
	void ThrowCake() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetThrowCakeState state = new PetThrowCakeState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	}
	
	void ThrowPan() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetThrowPanState state = new PetThrowPanState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	}
	
	void Slingshot() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetThrowSlingShotState state = new PetThrowSlingShotState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	}
	
	void ThrowBowlingBall() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetThrowBowlingBallState state = new PetThrowBowlingBallState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	} 
	
	/// <summary>
	/// Plays only from EmptyState; calls made during any other state are dropped, and that includes
	/// every call that comes through WrongMove.
	/// </summary>
	public void NoWay() {
		if(_petStateMachine.currentStateName != StateEnum.EmptyState)
		{
			return;
		}
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetNodNoState state = new PetNodNoState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	}
	
	void WrongMove() {
		NoWay();
	}
	
	public void Perf1() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetPerf1State state = new PetPerf1State();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	}
	
	public void Perf2() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetPerf2State state = new PetPerf2State();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	}
	
	void Hit() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetHitState state = new PetHitState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	} 
	
	/// <summary>
	/// Sets attack at once, which blocks Combo. After 0.5 seconds CanBeHit is passed to
	/// WaitForMatch1 as its callback.
	/// </summary>
	void Dizzy() {
		attack = true;
		ScheduledTaskManager.main.WaitFor(0.5f).Then(() => {
			WaitForMatch1(CanBeHit, null);
		});
	}
	
	/// <summary>
	/// Carries on only if attack is still set when the callback runs.
	/// </summary>
	public void CanBeHit() {
		if(attack)
		{
			WaitForEvilness();
		}
	}
	
	/// <summary>
	/// Reschedules itself every frame until the evilness state settles. In MagicState it clears
	/// attack and plays Hit, unless the enemy is about to die; then nothing plays and attack stays
	/// set. In Victory, Loose1 or Loose2 the polling ends and attack stays set.
	/// </summary>
	public void WaitForEvilness() {
		ScheduledTaskManager.main.WaitForFrame(1).Then(() => {
			if(_evilnessStateMachine.currentStateName == EvilnessStateEnum.MagicState)
			{
				if(!TileGameManager.Instance.enemyWillDie)
				{
					attack = false;
					Hit();
				}
			}
			else if(_evilnessStateMachine.currentStateName == EvilnessStateEnum.VictoryState	||
			        _evilnessStateMachine.currentStateName == EvilnessStateEnum.Loose1State		||
			        _evilnessStateMachine.currentStateName == EvilnessStateEnum.Loose2State)
			{
				return;
			}
			else
			{
				WaitForEvilness();
			}
		});	
	}
	
	void Lightning() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetLightningState state = new PetLightningState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	} 
	
	void Meteor() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetMeteorState state = new PetMeteorState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	} 
	
	void Loose() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetLoose1State state = new PetLoose1State();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	} 

	/// <summary>
	/// The win state is marked Ignored, while every other state here is marked Interrupt.
	/// </summary>
	void OnWin() {
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetWinState state = new PetWinState();
		state.interrupt = InterruptLevelEnum.Ignored;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	} 

	void Depression(){
		StateDataObject data = new StateDataObject();
		PetStateCollection2 petStateCollection = new PetStateCollection2();
		PetDepressionState state = new PetDepressionState();
		state.interrupt = InterruptLevelEnum.Interrupt;
		petStateCollection.AddState(state);
		_petStateMachine.StartSequenceCollection(petStateCollection,data);
	} 

	/// <summary>
	/// Heart has no pet animation; it only posts OnItemUsed with the Heart type to the UI.
	/// </summary>
	void Heart(){
		NotifyUtil.SendNotifyToUI(UIMessageEnum.OnItemUsed, ItemTypeEnum.Heart);
	}
}
