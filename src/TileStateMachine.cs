/*
 * Per-tile state machine on the tile's GameObject. It keeps the registered states, forwards Unity
 * update, trigger and collision messages to the current state, and switches states. GoToState and
 * GoToStateUnconditional run OnExit and OnStateComplete on the old state, then InitState and
 * OnEnter on the new one. Sequences queue PetStateCollection batches whose states become steps;
 * each GoToNextStateInSequecne call enters the next step with its stored data, and an empty queue
 * falls back to the default state. PushState and PopState swap the current state without InitState
 * or completion callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TileStateMachine : MonoBehaviour
{
    /// <summary>
    /// The first state added becomes the current state; Awake adds _emptyState, before any tile
    /// adds its states (pooled tiles are set up before they ever start).
    /// </summary>
    private List<TileBaseState> _states;
    private TileBaseState _defaultState;
    /// <summary>
    /// Flattened queue of steps from every processed batch; _stateSequenceCollection holds the
    /// batches not yet flattened.
    /// </summary>
    private Queue<TileBaseState> _stateSequence;
    private Queue<PetStateCollection> _stateSequenceCollection;
    private TileBaseState _previousState;
    /// <summary>
    /// State to return to on PopState; it is null when nothing is pushed.
    /// </summary>
    private TileBaseState _previousStateForPop;
    public bool _statePushed;
    [SerializeField]
    private TileBaseState _currentState;
    private TileBaseState _nextState;
    private TileBaseState _nextStateInSequence;
    private Tile _tile;
    /// <summary>
    /// Added first in Awake, so it becomes the initial current state. If it is null, AddState logs
    /// an error and no current state is set.
    /// </summary>
    public TileEmptyState _emptyState;
    /// <summary>
    /// True while a sequence is being stepped. While it is set, ProcessStateCollection only queues
    /// new steps, and GoToState refuses to leave a state whose interrupt level is Ignored.
    /// </summary>
    public bool isSequenceRunning;
    public delegate void AnimationCompleteHandler();
    public event AnimationCompleteHandler OnAnimationCompleteEvent;
    public delegate void StateCompleteHandler(TileBaseState state);
    public event StateCompleteHandler OnStateCompleteEvent;


    public List<TileBaseState> states
    {
        get { return _states; }
        set { _states = value; }
    }

    public TileBaseState defaultState
    {
        get { return _defaultState; }
    }
    public Queue<PetStateCollection> stateCollection { get { return _stateSequenceCollection; } }

    public TileBaseState previousState
    {
        get { return _previousState; }
    }

    public TileBaseState currentState
    {
        get { return _currentState; }
    }

    public TileBaseState NextState
    {
        get { return _nextState; }
    }

    public TileBaseState nextStateInSequence
    {
        get { return _nextStateInSequence; }
    }



    public Tile tile
    {
        get { return _tile; }
    }

    #region Unity Methods

    /// <summary>
    /// Creates the collections before AddState, which reads _states, is first called.
    /// </summary>
    void Awake()
    {
        _states = new List<TileBaseState>();
        _stateSequenceCollection = new Queue<PetStateCollection>();
        _stateSequence = new Queue<TileBaseState>();
        _tile = GetComponent<Tile>();
        AddState(_emptyState);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    public void Update()
    {
        // Assumes _currentState is set; before Awake adds a state, this would throw.
        _currentState.OnUpdate();

        OnUpdate();
    }

    public void OnUpdate()
    { }

    public void FixedUpdate()
    {
        _currentState.OnFixedUpdate();

        OnFixedUpdate();
    }

    public void OnFixedUpdate()
    { }

    /// <summary>
    /// Reason is checked after the state's OnLateUpdate in the same frame.
    /// </summary>
    public void LateUpdate()
    {
        _currentState.OnLateUpdate();
        _currentState.Reason();
    }

    public void OnTriggerEnter(Collider other)
    {
        _currentState.DoOnTriggerEnter(other);

        DoOnTriggerEnter(other);
    }

    public void DoOnTriggerEnter(Collider other)
    { }

    public void OnTriggerStay(Collider other)
    {
        _currentState.DoOnTriggerStay(other);

        DoOnTriggerStay(other);
    }

    public void DoOnTriggerStay(Collider other)
    { }

    public void OnTriggerExit(Collider other)
    {
        _currentState.DoOnTriggerExit(other);

        DoOnTriggerExit(other);
    }

    public void DoOnTriggerExit(Collider other)
    { }

    public void OnCollisionEnter(Collision other)
    {
        _currentState.DoOnCollisionEnter(other);

        DoOnCollisionEnter(other);
    }

    public void DoOnCollisionEnter(Collision other)
    { }

    public void OnCollisionStay(Collision other)
    {
        _currentState.DoOnCollisionStay(other);

        DoOnCollisionStay(other);
    }

    public void DoOnCollisionStay(Collision other)
    { }

    public void OnCollisionExit(Collision other)
    {
        _currentState.DoOnCollisionExit(other);

        DoOnCollisionEnter(other);
    }

    public void DoOnCollisionExit(Collision other)
    { }

    #endregion

    /// <summary>
    /// Rejects null, and ignores a state already in the list with a warning. Otherwise it
    /// subscribes to the state's completion event and gives it this machine and the tile. Only the
    /// first state added becomes current, and it gets no InitState or OnEnter call.
    /// </summary>
    public void AddState(TileBaseState inState)
    {
        if (inState == null)
        {
            Debug.LogError("Empty state not allowed!");
            return;
        }

        if (_states.Count > 0)
        {
            foreach (TileBaseState state in _states)
            {
                if (state == inState)
                {
                    Debug.LogWarning(string.Format("{0} is alreay exist!", inState.ToString()));
                    return;
                }
            }

            inState.OnStateCompleted += OnStateComplete;
            inState.ownerStateMachine = this;
            inState.tile = _tile;
            _states.Add(inState);
        }
        else
        {
            inState.OnStateCompleted += OnStateComplete;
            inState.ownerStateMachine = this;
            inState.tile = _tile;
            _states.Add(inState);
            _currentState = inState;

        }


    }

    /// <summary>
    /// Only a state already added can become the default; otherwise an error is logged and the
    /// default stays unchanged.
    /// </summary>
    public void SetDefaultState(TileBaseState inState)
    {
        if (inState == null)
        {
            Debug.LogError("Can't set empty state to default.");
            return;
        }

        foreach (TileBaseState state in _states)
        {
            if (state == inState)
            {
                _defaultState = state;
                return;
            }
        }

        Debug.LogError(string.Format("{0} doesn't exist in state list.", inState.ToString()));
    }



    /// <summary>
    /// Returns right after Remove, so the list is not enumerated after it changes. Deleting the
    /// current or default state leaves those fields pointing at it.
    /// </summary>
    public void DeleteState(TileBaseState inState)
    {
        if (inState == null)
        {
            Debug.LogError("Can't delete empty state.");
            return;
        }

        foreach (TileBaseState state in _states)
        {
            if (state == inState)
            {
                _states.Remove(state);
                return;
            }
        }

        Debug.LogError(string.Format("{0} doesn't exist!", inState.ToString()));
    }

    /// <summary>
    /// The current state's interrupt level decides what happens. Interrupt drops all queued batches
    /// and steps and starts this collection now. Append adds it behind the queued ones. Ignored
    /// discards it with a warning.
    /// </summary>
    public void StartSequenceCollection(PetStateCollection collection, object userData)
    {
        switch (_currentState.interrupt)
        {
            case InterruptLevelEnum.Interrupt:
                // Clearing the flag makes ProcessStateCollection enter the first new step at once.
                isSequenceRunning = false;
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
            default:
                break;
        }
    }

    /// <summary>
    /// Takes the oldest batch, moves its states into the step queue in order with userData
    /// attached, and starts stepping if no sequence is running. A batch must be queued, since
    /// Queue.Dequeue throws InvalidOperationException when empty.
    /// </summary>
    public void ProcessStateCollection(object userData)
    {
        PetStateCollection currentCollection = _stateSequenceCollection.Dequeue();
        // The count is read before the loop because each Dequeue shrinks the batch's queue,
        // leaving it empty afterwards.
        int count = currentCollection.stateSequence.Count;
        for (int i = 0; i < count; i++)
        {
            TileBaseState currentState = currentCollection.stateSequence.Dequeue();
            // SetDataObject ignores null, so a null userData leaves any earlier data on that
            // state.
            currentState.SetDataObject(userData);
            _stateSequence.Enqueue(currentState);

        }
        if (!isSequenceRunning)
        {
            GoToNextStateInSequecne();
        }
    }

    /// <summary>
    /// Enters the next step with its stored data and records the step after it in
    /// _nextStateInSequence, or null if this is the last. With no steps left, it ends the sequence
    /// and goes to the default state. For example, with queue [A, B]: the first call enters A with
    /// next B, the second enters B with null, and the third goes to default.
    /// </summary>
    public void GoToNextStateInSequecne()
    {
        isSequenceRunning = true;
        if (_stateSequence.Count > 0)
        {
            TileBaseState nextState = _stateSequence.Dequeue();
            object data = nextState.GetDataObject();
            if (_stateSequence.Count > 0)
            {
                _nextStateInSequence = _stateSequence.Peek();
                Debug.Log("******************* next state " + _nextStateInSequence.stateName.ToString());
            }
            else
            {
                _nextStateInSequence = null;
                Debug.Log("******************* this is the last state of the sequence.");
            }

            // The unconditional switch keeps the remaining steps queued and skips the interrupt
            // check, which GoToState would apply.
            GoToStateUnconditional(nextState, data);
        }
        else
        {
            isSequenceRunning = false;
            GoToDefaultState();
        }
    }

    /// <summary>
    /// Only switches when a default is set and is not already current. In either other case the
    /// same warning is logged.
    /// </summary>
    public void GoToDefaultState()
    {
        isSequenceRunning = false;

        if (_defaultState != null && _currentState != _defaultState)
        {
            Debug.Log("In default state now.");
            GoToStateUnconditional(_defaultState, null);
        }
        else
        {
            Debug.LogWarning("FSM Warning: Default state is not set!");
        }
    }

    /// <summary>
    /// The old state exits and raises completion, which clears its data, before the new state runs
    /// InitState to find its cell and then OnEnter. The sequence queues are kept, and inState need
    /// not be in the state list.
    /// </summary>
    public void GoToStateUnconditional(TileBaseState inState, object userData)
    {
        if (inState == null)
        {
            Debug.LogError("Can't go to empty state.");
            return;
        }

        _nextState = inState;
        _previousState = _currentState;
        _previousState.OnExit();
        _previousState.OnStateComplete();  // Force OnStateComplete callback
        _currentState = _nextState;
        _currentState.InitState();
        _currentState.OnEnter(userData);

        _nextState = null;
    }

    /// <summary>
    /// Same switch as GoToStateUnconditional, refused with a warning only while a sequence runs and
    /// the current state is Ignored. After switching it drops every queued batch and step, while
    /// isSequenceRunning keeps its value.
    /// </summary>
    public void GoToState(TileBaseState inState, object userData)
    {
        if (inState == null)
        {
            Debug.LogError("Can't go to empty state.");
            return;
        }

        if (isSequenceRunning && _currentState.interrupt == InterruptLevelEnum.Ignored)
        {
            Debug.LogWarning("Current State is not interruptable!");
        }
        else
        {
            _nextState = inState;
            _previousState = _currentState;
            _previousState.OnExit();
            _previousState.OnStateComplete();  // Force OnStateComplete callback
            _currentState = _nextState;
            _currentState.InitState();
            _currentState.OnEnter(userData);

            _nextState = null;
            _stateSequenceCollection.Clear();
            _stateSequence.Clear();


        }



    }

    /// <summary>
    /// Reads the target's stored data before switching and switches through GoToState, so the
    /// switch can be refused and the queues are cleared. Afterwards _previousState is the state
    /// just left, so two calls move back and forth between the same pair.
    /// </summary>
    public void GoToPreviousState()
    {
        if (_previousState == null)
        {
            Debug.LogError("FSM ERROR: Null reference is not allowed. _previousState returned Null.");
            return;
        }

        TileBaseState temp = _currentState;
        TileBaseState target = _previousState;
        _currentState.OnExit();
        object data = target.GetDataObject();
        GoToState(target, data);
        _currentState = target;
        _previousState = temp;
    }

    /// <summary>
    /// Makes a listed state current and remembers the old one for PopState. Neither state gets
    /// InitState, OnExit or completion callbacks, and the parameterless OnEnter is called. A second
    /// push before a pop overwrites the remembered state.
    /// </summary>
    public void PushState(TileBaseState inState)
    {
        if (inState == null)
        {
            Debug.LogError("FSM ERROR: Null reference is not allowed");
            return;
        }

        foreach (TileBaseState state in _states)
        {
            if (state == inState)
            {
                _previousStateForPop = _currentState;
                _currentState = state;
                _currentState.OnEnter();
                _statePushed = true;
                return;
            }
        }

        Debug.LogError(string.Format("{0}: {1} {2}",
            "Unable to PushState(",
            inState.ToString(),
            ") because state is not in List."));
    }

    /// <summary>
    /// As PushState, with userData passed to the pushed state's OnEnter.
    /// </summary>
    public void PushState(TileBaseState inState, object userData)
    {
        if (inState == null)
        {
            Debug.LogError("FSM ERROR: Null reference is not allowed");
            return;
        }

        foreach (TileBaseState state in _states)
        {
            if (state == inState)
            {
                _previousStateForPop = _currentState;
                _currentState = state;
                _currentState.OnEnter(userData);
                _statePushed = true;
                return;
            }
        }

        Debug.LogError(string.Format("{0}: {1} {2}",
            "Unable to PushState(",
            inState.ToString(),
            ") because state is not in List."));
    }

    /// <summary>
    /// Runs OnExit on the pushed state and restores the remembered one without calling its OnEnter.
    /// It logs an error and changes nothing if nothing is pushed or the remembered state is no
    /// longer listed.
    /// </summary>
    public void PopState()
    {
        if (_previousStateForPop == null)
        {
            Debug.LogError("FSM ERROR: Null reference is not allowed. _previousStateForPop returned Null.");
            return;
        }

        foreach (TileBaseState state in _states)
        {
            if (state == _previousStateForPop)
            {
                _currentState.OnExit();
                _currentState = _previousStateForPop;
                _statePushed = false;
                _previousStateForPop = null;
                return;
            }
        }

        Debug.LogError(string.Format("{0}: {1} {2}",
            "Unable to GoToPrevious",
            _previousStateForPop.ToString(),
            " because state is not in List anymore."));
    }

    /// <summary>
    /// Goes to the default state, then clears the step queue; batches still in
    /// _stateSequenceCollection stay queued.
    /// </summary>
    public void StopCurrentState()
    {
        GoToDefaultState();
        _stateSequence.Clear();
    }

    #region Event Listener

    /// <summary>
    /// Receives the completing state from its StateComplete and passes it to OnStateCompleteEvent
    /// subscribers, if any.
    /// </summary>
    void OnStateComplete(object userData)
    {
        TileBaseState state = userData as TileBaseState;
        if (OnStateCompleteEvent != null)
        {
            OnStateCompleteEvent(state);
        }
    }

    public void OnAnimationComplete()
    {
        Debug.Log("Animation Completed!");
        if (OnAnimationCompleteEvent != null)
        {
            OnAnimationCompleteEvent();
        }
    }

    #endregion
}
