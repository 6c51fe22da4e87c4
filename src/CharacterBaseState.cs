using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class CharacterBaseState
{
    public CharacterStateEnum stateName;
    public event Action OnStarted;
    public event Action OnExited;
    protected void OnStateComplete() => throw new System.NotImplementedException();
}
