/*
 * Serializable data holder grouping an interrupt level, six happiness rates that default to zero,
 * a target position, a state and a pet.
 */
using System;

using UnityEngine;

/// <summary>
/// Lets Unity serialize these public fields.
/// </summary>
[System.Serializable]
public class StateDataObject {

    public InterruptLevelEnum interruptLevel;
    public float happinessRateEnergetic = 0;
    public float happinessRateTired = 0;
    public float happinessRateFull = 0;
    public float happinessRateHunger = 0;
    public float happinessRateClean = 0;
    public float happinessRateDirty = 0;
    public Vector3 targetPosition = Vector3.zero;
    public PetBaseState ownState;
    public Pet pet;
    	
}
