using UnityEngine;

/// <summary>
/// Chance of one colour when a level does not spawn colours uniformly.
/// </summary>
[System.Serializable]
public class SpawnProbablityObject
{
	public TileElementEnum element;
	public float probablity;
}
