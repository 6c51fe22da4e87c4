using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the enemy's state sequences, the way TileStateMachine runs a tile's. Every state gets this
/// machine as owner and runs InitState before OnEnter. When a sequence runs out, the machine goes
/// back to its idle state (a plain EvilnessBaseState named EmptyState) and plays Idle.
/// </summary>
[System.Serializable]
public class EvilnessStateMachine : MonoBehaviour
{
    // Links made at run time (Awake, Evilness.Init), not in the prefab.
    [System.NonSerialized]
    public Evilness _evilness;
    [System.NonSerialized]
    public Pet _pet;
    public EvilnessAction action;
    private bool _isSequenceRunning;

    private EvilnessBaseState _defaultState;
    private EvilnessBaseState _currentState;
    private Queue<EvilnessBaseState> _stateSequence;
    private Queue<EvilnessStateCollection> _stateSequenceCollection;

    public EvilnessBaseState currentState
    {
        get { return _currentState; }
    }

    /// <summary>
    /// None until Start has entered the idle state.
    /// </summary>
    public EvilnessStateEnum currentStateName
    {
        get
        {
            if (_currentState == null)
            {
                return EvilnessStateEnum.None;
            }
            return _currentState.stateName;
        }
    }

    void Awake()
    {
        _stateSequence = new Queue<EvilnessBaseState>();
        _stateSequenceCollection = new Queue<EvilnessStateCollection>();
        _evilness = GetComponent<Evilness>();
    }

    /// <summary>
    /// Evilness.Awake has set the animator by now, so the action wraps the right one.
    /// </summary>
    void Start()
    {
        action = new EvilnessAction(_evilness.animator);
        _defaultState = new EvilnessBaseState();
        _defaultState.stateName = EvilnessStateEnum.EmptyState;
        _defaultState.interrupt = InterruptLevelEnum.Interrupt;
        _defaultState.ownerStateMachine = this;
        _currentState = _defaultState;
        _currentState.InitState();
        action.Idle();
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
    public void StartSequenceCollection(EvilnessStateCollection collection, object userData)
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
        EvilnessStateCollection currentCollection = _stateSequenceCollection.Dequeue();
        int count = currentCollection.stateSequence.Count;
        for (int i = 0; i < count; i++)
        {
            EvilnessBaseState state = currentCollection.stateSequence.Dequeue();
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
            EvilnessBaseState nextState = _stateSequence.Dequeue();
            GoToStateUnconditional(nextState, nextState.GetDataObject());
        }
        else
        {
            GoToDefaultState();
        }
    }

    /// <summary>
    /// The idle state has no OnEnter of its own, so the idle clip is blended in here.
    /// </summary>
    private void GoToDefaultState()
    {
        _isSequenceRunning = false;
        if (_currentState != _defaultState)
        {
            GoToStateUnconditional(_defaultState, null);
            action.IdleCrossFade();
        }
    }

    /// <summary>
    /// The old state exits and reports completion before the new one runs InitState and OnEnter.
    /// </summary>
    private void GoToStateUnconditional(EvilnessBaseState inState, object userData)
    {
        EvilnessBaseState previousState = _currentState;
        previousState.OnExit();
        previousState.OnStateComplete();
        _currentState = inState;
        _currentState.ownerStateMachine = this;
        _currentState.InitState();
        _currentState.OnEnter(userData);
    }
}
