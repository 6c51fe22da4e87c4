/*
 * Abstract base for pet behaviours, which subclasses carry out in Behavior(). The constructor
 * copies the pet, evilness, animator, action, owner machine and state name from a PetBaseState. It
 * must therefore be built after that state's InitState, and later reassignments of the state's
 * fields are not seen here.
 */
using UnityEngine;

public abstract class PetBehavior {
	protected int hash;

	protected StateEnum			 	stateName;
	protected Pet						pet;
	protected Evilness					evilness;
	protected Animator					_animator;
	protected PetAction					_action;
	protected PetStateMachine			ownerStateMachine;
	protected PetBaseState				petBaseState;
	protected EffectLibrary				effect;
	public abstract void Behavior();

	protected PetBehavior(PetBaseState _petBaseState)
	{
		petBaseState = _petBaseState;
		pet = _petBaseState.pet;
		evilness = _petBaseState.evilness;
		_animator = petBaseState._animator;
		_action = 	_petBaseState._action;
		ownerStateMachine = _petBaseState.ownerStateMachine;
		stateName =	_petBaseState.stateName;
		effect = EffectLibrary.GetInstance();
	}
}
