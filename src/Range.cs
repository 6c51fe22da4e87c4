using UnityEngine;

/// <summary>
/// A probability range of ConditionConfig; declared there but never filled.
/// </summary>
public class Range
{
}
