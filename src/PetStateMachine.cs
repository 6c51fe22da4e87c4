using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetStateMachine : MonoBehaviour
{
    public Pet _pet;
    public Evilness _evilness;
    public PetAction action;
    public PetBaseState currentState;
    public StateEnum currentStateName;
    public void StartSequenceCollection(PetStateCollection2 collection, StateDataObject data) => throw new System.NotImplementedException();
}
