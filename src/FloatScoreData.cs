using UnityEngine;

/// <summary>
/// Settings of one floating score text.
/// </summary>
public class FloatScoreData
{
	public float sizeFactor;
	public float floatSpeed;
	public float fadeInTime;
	public float displayTime;
	public float fadeOutTime;
	public string content;
	public TileBehaviour tile;
	public Vector3 position;

	public FloatScoreData Clone()
	{
		return (FloatScoreData)MemberwiseClone();
	}
}
