using UnityEngine;
using System;

/// <summary>
/// Base of the game's own behaviours: a cached transform and the dispose pattern. Subclasses
/// override Dispose(bool) to free what they hold.
/// </summary>
public abstract class GameBaseBehaviour : MonoBehaviour, IDisposable
{
	protected Transform _transform;
	protected bool _disposed;

	public void Dispose()
	{
		Dispose(true);
	}

	protected virtual void Dispose(bool disposing)
	{
		_disposed = true;
	}
}
