using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetStateCollection2
{
    public Queue<PetBaseState> stateSequence;
    public void AddState(PetBaseState state) => throw new System.NotImplementedException();
}
