using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class GameBaseBehaviour : MonoBehaviour, IDisposable
{
    // base of GameUIBase, PanelController, ConnectionManager (all src)
    protected Transform _transform;
    protected bool _disposed;
    public void Dispose() { Dispose(true); }
    protected virtual void Dispose(bool disposing) => throw new System.NotImplementedException();
}
