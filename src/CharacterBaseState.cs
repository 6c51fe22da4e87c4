using System;
using UnityEngine;

/// <summary>
/// Base for character states: the owning state machine calls Enter and Exit, and listens to
/// OnStateCompleted to learn that the state has finished its work.
/// </summary>
public abstract class CharacterBaseState {
	
	public CharacterStateEnum		stateName;
	
	public event Action				OnStarted;
	public event Action				OnExited;
	public event Action<CharacterBaseState>	OnStateCompleted;
	
	public void Enter() {
		if (OnStarted != null) {
			OnStarted();
		}
	}
	
	public void Exit() {
		if (OnExited != null) {
			OnExited();
		}
	}
	
	protected void OnStateComplete() {
		if (OnStateCompleted != null) {
			OnStateCompleted(this);
		}
	}
}
