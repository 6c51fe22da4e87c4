using UnityEngine;

/// <summary>
/// Score needed for one star.
/// </summary>
[System.Serializable]
public class StarStageModel
{
	public StarStageEnum starType;
	public int starScore;
}
