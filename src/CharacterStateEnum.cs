/*
 * Names of character states; CharacterBaseState.stateName holds one of them.
 */
using UnityEngine;

public enum CharacterStateEnum
{
	ExampleState				= 0,
}
