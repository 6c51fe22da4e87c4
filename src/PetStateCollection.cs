/*
 * Holds an ordered queue of states that TileStateMachine.ProcessStateCollection drains, in enqueue
 * order, into its running sequence of steps.
 */
using System.Collections.Generic;

public class PetStateCollection
{
    public Queue<TileBaseState> stateSequence;
    private TileStateMachine _petStateMachine;

    public PetStateCollection()
    {
        stateSequence = new Queue<TileBaseState>();
    }
    
    public void AddState(TileBaseState state)
    {
        stateSequence.Enqueue(state);
    }

}
