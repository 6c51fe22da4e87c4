using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EvilnessStateMachine : MonoBehaviour
{
    public Evilness _evilness;
    public Pet _pet;
    public EvilnessAction action;
    public EvilnessBaseState currentState;
    public EvilnessStateEnum currentStateName;
    public void StartSequenceCollection(EvilnessStateCollection collection, StateDataObject data) => throw new System.NotImplementedException();
    public void GoToNextStateInSequecne() => throw new System.NotImplementedException();
}
