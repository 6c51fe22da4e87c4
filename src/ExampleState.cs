/*
 * Character state that sets its enum tag and attaches empty start and exit handlers to inherited
 * events.
 */
using UnityEngine;

public class ExampleState: CharacterBaseState
{
	public ExampleState ()
	{
		stateName = CharacterStateEnum.ExampleState;
		OnStarted += OnStart;
		OnExited += OnExit;
	}
	
	private void OnStart()
	{
		
	}
	
	private void OnExit()
	{
		
	}
	
	private void SomeLogic()
	{
		OnStateComplete();
	}
}
