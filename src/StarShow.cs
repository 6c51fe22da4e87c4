using UnityEngine;

/// <summary>
/// Star row of a map level button: the first count star sprites under this object are shown, the
/// rest hidden.
/// </summary>
public class StarShow : MonoBehaviour
{
	private tk2dSprite[] _stars;

	public void UpdateStars(int stars)
	{
		if (_stars == null)
		{
			_stars = GetComponentsInChildren<tk2dSprite>();
		}
		for (int i = 0; i < _stars.Length; i++)
		{
			_stars[i].renderer.enabled = i < stars;
		}
	}
}
