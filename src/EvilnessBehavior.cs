/*
 * Base for state behaviors: the constructor copies the state's pet, evilness, animator, action,
 * owner and name, and subclasses implement Behavior using those copies plus the shared hash field.
 */
using UnityEngine;

public abstract class  EvilnessBehavior
{
    public int hash;
    public EvilnessStateEnum stateName;
    public Pet pet;
    public Evilness evilness;
    public Animator _animator;
    public EvilnessAction _action;
    public EvilnessStateMachine ownerStateMachine;
    public EvilnessBaseState evilnessBaseState;
    public abstract void Behavior();

    /// <summary>
    /// Copies are taken once, so InitState must have run before construction.
    /// </summary>
    public EvilnessBehavior( EvilnessBaseState _evilnessBaseState )
    {
        evilnessBaseState = _evilnessBaseState;
        pet = evilnessBaseState.pet;
        evilness = evilnessBaseState.evilness;
        _animator = evilnessBaseState._animator;
        _action = evilnessBaseState._action;
        ownerStateMachine = evilnessBaseState.ownerStateMachine;
        stateName = evilnessBaseState.stateName;
    }
}
