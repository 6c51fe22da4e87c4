using System.Collections.Generic;

/// <summary>
/// Holds one batch of pet states; PetStateMachine.ProcessStateCollection drains this queue in
/// order, so a collection is used up after one run.
/// </summary>
public class PetStateCollection2
{
    public Queue<PetBaseState> stateSequence;

    public PetStateCollection2()
    {
        stateSequence = new Queue<PetBaseState>();
    }

    /// <summary>
    /// Appends at the back, so states come out in the order they were added.
    /// </summary>
    public void AddState(PetBaseState state)
    {
        stateSequence.Enqueue(state);
    }
}
