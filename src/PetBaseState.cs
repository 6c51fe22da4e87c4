/*
 * Base class for pet states run by PetStateMachine. InitState copies the pet, its animator and the
 * shared PetAction from the owner machine, and copies the evilness only in battle levels. It
 * therefore needs ownerStateMachine assigned and its pet set first. Subclasses override the hooks
 * and finish by calling OnStateComplete, which resets the state and then raises OnStateCompleted
 * with the state itself as the argument.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PetBaseState {
	
	public delegate void PetStateEventHandler(object userData);
	public event PetStateEventHandler OnStateCompleted;

	public StateEnum					stateName;
	public PetStateMachine				ownerStateMachine;
	public InterruptLevelEnum			interrupt;
	public ItemTypeEnum					itemType;
	protected StateDataObject			_stateData;
	public Animator						_animator;

	public Evilness						evilness;
	public Pet							pet;
	public PetAction					_action;

	public bool							finished;
	private object						_dataObject;
	protected PetBehavior				petBehavior;

	protected float						time;

	public PetBaseState() {
	}

	protected void StateComplete(object data) {
		if (OnStateCompleted != null) {
			OnStateCompleted(data);
		}
	}
	
	public void InitState()
	{
		pet = ownerStateMachine._pet;
		if(TileGameManager.Instance.levelInfoData.levelType == LevelEnum.Battle)
		{
			evilness = ownerStateMachine._evilness;
		}
		_animator = pet.animator;
		_action = ownerStateMachine.action;
	}
	
	/// <summary>
	/// Null is ignored, so this cannot clear a stored object; only ResetState does.
	/// </summary>
	public void SetDataObject(object obj)
	{
		if(obj != null)
		{
			_dataObject = obj;
		}
	}
	
	public object GetDataObject()
	{
		if(_dataObject != null)
		{
			return _dataObject;
		}
		return null;
	}
	
	/// <summary>
	/// Sets interrupt back to Interrupt, so a level such as Ignored used for one run does not carry
	/// over into the next use of this state.
	/// </summary>
	public void ResetState()
	{
		interrupt = InterruptLevelEnum.Interrupt;
		_dataObject = null;
	}

	public void OnStateComplete()
	{
		ResetState();
		StateComplete(this);
	}

	public virtual void OnEnter(){}
	public virtual void OnEnter(object data){}

	public virtual void Reason(){}
	
	public virtual void OnUpdate(){}
	
	public virtual void OnFixedUpdate(){}
	
	public virtual void OnLateUpdate(){}
	
	
	public virtual void DoOnTriggerEnter(Collider other){}
	
	public virtual void DoOnTriggerStay(Collider other){}
	
	public virtual void DoOnTriggerExit(Collider other){}
	
	
	public virtual void DoOnCollisionEnter(Collision other){}
	
	public virtual void DoOnCollisionStay(Collision other){}
	
	public virtual void DoOnCollisionExit(Collision other){}
	
	
	public virtual void OnExit(){}
}
