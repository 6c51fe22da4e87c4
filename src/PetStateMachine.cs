using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the pet's state sequences, the way TileStateMachine runs a tile's. Every state gets this
/// machine as owner and runs InitState before OnEnter. When a sequence runs out, the machine goes
/// back to its own idle state.
/// </summary>
[System.Serializable]
public class PetStateMachine : MonoBehaviour
{
    // Links made at run time (Awake, Pet.Init, Evilness.Init), not in the prefab.
    [System.NonSerialized]
    public Pet _pet;
    [System.NonSerialized]
    public Evilness _evilness;
    public PetAction action;
    private bool _isSequenceRunning;

    private PetBaseState _defaultState;
    private PetBaseState _currentState;
    private Queue<PetBaseState> _stateSequence;
    private Queue<PetStateCollection2> _stateSequenceCollection;

    public PetBaseState currentState
    {
        get { return _currentState; }
    }

    /// <summary>
    /// None until Start has entered the idle state.
    /// </summary>
    public StateEnum currentStateName
    {
        get
        {
            if (_currentState == null)
            {
                return StateEnum.None;
            }
            return _currentState.stateName;
        }
    }

    void Awake()
    {
        _stateSequence = new Queue<PetBaseState>();
        _stateSequenceCollection = new Queue<PetStateCollection2>();
        _pet = GetComponent<Pet>();
    }

    /// <summary>
    /// Pet.Awake has set the animator by now, so the action wraps the right one.
    /// </summary>
    void Start()
    {
        action = new PetAction(_pet.animator);
        _defaultState = new PetEmptyState();
        _defaultState.interrupt = InterruptLevelEnum.Interrupt;
        _defaultState.ownerStateMachine = this;
        _currentState = _defaultState;
        _currentState.InitState();
        _currentState.OnEnter(null);
    }

    void Update()
    {
        _currentState.OnUpdate();
    }

    void LateUpdate()
    {
        _currentState.OnLateUpdate();
        _currentState.Reason();
    }

    /// <summary>
    /// The current state's interrupt level decides: Interrupt drops all queued work, Append adds to
    /// the queue, and Ignored rejects the collection.
    /// </summary>
    public void StartSequenceCollection(PetStateCollection2 collection, object userData)
    {
        switch (_currentState.interrupt)
        {
            case InterruptLevelEnum.Interrupt:
                _isSequenceRunning = false;
                _stateSequenceCollection.Clear();
                _stateSequence.Clear();
                _stateSequenceCollection.Enqueue(collection);
                ProcessStateCollection(userData);
                break;
            case InterruptLevelEnum.Append:
                _stateSequenceCollection.Enqueue(collection);
                ProcessStateCollection(userData);
                break;
            case InterruptLevelEnum.Ignored:
                Debug.LogWarning("Current sequence is not interruptable.");
                break;
        }
    }

    private void ProcessStateCollection(object userData)
    {
        PetStateCollection2 currentCollection = _stateSequenceCollection.Dequeue();
        int count = currentCollection.stateSequence.Count;
        for (int i = 0; i < count; i++)
        {
            PetBaseState state = currentCollection.stateSequence.Dequeue();
            state.SetDataObject(userData);
            _stateSequence.Enqueue(state);
        }
        if (!_isSequenceRunning)
        {
            GoToNextStateInSequecne();
        }
    }

    /// <summary>
    /// An empty queue ends the sequence and falls back to the idle state.
    /// </summary>
    public void GoToNextStateInSequecne()
    {
        _isSequenceRunning = true;
        if (_stateSequence.Count > 0)
        {
            PetBaseState nextState = _stateSequence.Dequeue();
            GoToStateUnconditional(nextState, nextState.GetDataObject());
        }
        else
        {
            GoToDefaultState();
        }
    }

    private void GoToDefaultState()
    {
        _isSequenceRunning = false;
        if (_currentState != _defaultState)
        {
            GoToStateUnconditional(_defaultState, null);
        }
    }

    /// <summary>
    /// The old state exits and reports completion before the new one runs InitState and OnEnter.
    /// </summary>
    private void GoToStateUnconditional(PetBaseState inState, object userData)
    {
        PetBaseState previousState = _currentState;
        previousState.OnExit();
        previousState.OnStateComplete();
        _currentState = inState;
        _currentState.ownerStateMachine = this;
        _currentState.InitState();
        _currentState.OnEnter(userData);
    }
}
