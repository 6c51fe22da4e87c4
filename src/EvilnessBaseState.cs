/*
 * Holds what one evilness state shares with its machine and behavior: owner, interrupt level, item
 * type, animation handles and a finished flag. InitState copies pet, evilness, animator and action
 * from the owner, so ownerStateMachine must be set first; OnStateComplete resets the state, then
 * raises OnStateCompleted with the state itself as data.
 */
using UnityEngine;

[System.Serializable]
public class EvilnessBaseState
{
    public EvilnessStateEnum stateName;
    public EvilnessStateMachine ownerStateMachine;
    public ItemTypeEnum itemType;
    public InterruptLevelEnum interrupt;
    public EvilnessBehavior evilnessBehavior;
    protected StateDataObject _stateData;
    public Animator _animator;
    public Evilness evilness;
    public Pet pet;
    public EvilnessAction _action;
    public delegate void EvilnessStateEventHandler(object userData);
    public event EvilnessStateEventHandler OnStateCompleted;
    private object _dataObject;
    public float time;
    public bool finished;
    protected void StateComplete(object data)
    {
        if (OnStateCompleted != null)
        {
            OnStateCompleted(data);
        }
    }

    public void InitState()
    {
        pet = ownerStateMachine._pet;
        evilness = ownerStateMachine._evilness;

        _animator = evilness.animator;
        _action = ownerStateMachine.action;
    }

    /// <summary>
    /// A null argument is ignored, so this never clears a stored object; only ResetState does.
    /// </summary>
    public void SetDataObject( object obj )
    {
        if ( obj != null )
        {
            _dataObject = obj;
        }
    }

    public object  GetDataObject(  )
    {
        if ( _dataObject != null )
        {
            return _dataObject;
        }
        else
        {
            return null;
        }
    }

    public void ResetState()
    {
        // Back to the Interrupt level, so a reused state drops a level such as Ignored that was
        // set before queuing.
        interrupt = InterruptLevelEnum.Interrupt;
        _dataObject = null;
    }

    public void OnStateComplete()
    {
        ResetState();
        StateComplete(this);
    }

    public virtual void OnEnter() { }
    public virtual void OnEnter(object data) { }
    public virtual void Reason() { }
    public virtual void OnUpdate() { }
    public virtual void OnFixedUpdate() { }
    public virtual void OnLateUpdate() { }
    public virtual void DoOnTriggerEnter(Collider other) { }
    public virtual void DoOnTriggerStay(Collider other) { }
    public virtual void DoOnTriggerExit(Collider other) { }
    public virtual void DoOnCollisionEnter(Collision other) { }
    public virtual void DoOnCollisionStay(Collision other) { }
    public virtual void DoOnCollisionExit(Collision other) { }
    public virtual void OnExit() { }
}
