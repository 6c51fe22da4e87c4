/// <summary>
/// Holds EvilnessBaseState objects in a first-in, first-out queue, so states come out in the order
/// AddState added them.
/// </summary>
public class EvilnessStateCollection {
    #region Private Members
    public System.Collections.Generic.Queue<EvilnessBaseState> stateSequence;
    private PetStateMachine _petStateMachine;
    #endregion 
    #region Constructors
    public EvilnessStateCollection() {
      // Creating the queue here means AddState never enqueues into a null queue.
      stateSequence = new System.Collections.Generic.Queue<EvilnessBaseState>();
    }
    #endregion
    #region Public Methods
    public void AddState(EvilnessBaseState state) {
      stateSequence.Enqueue(state);
    }
    #endregion
}
