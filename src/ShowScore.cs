using UnityEngine;

/// <summary>
/// Shows a floating score: a pooled score text at the given position that rises for its whole
/// display time and then goes back to the pool.
/// </summary>
public class ShowScore
{
	public void Show(FloatScoreData data)
	{
		GameObject prefab = GetFontTool.GetInstance().score;
		if (data == null || prefab == null)
		{
			return;
		}

		GameObject obj = ObjectPoolManager.Spawn(prefab.transform, data.position, Quaternion.identity);
		tk2dTextMesh label = obj.GetComponent<tk2dTextMesh>();
		if (label != null)
		{
			label.text = data.content;
		}
		obj.transform.localScale = Vector3.one * data.sizeFactor;

		// Rises floatSpeed units per second over fade in, display and fade out together.
		float time = data.fadeInTime + data.displayTime + data.fadeOutTime;
		Vector3 target = data.position + new Vector3(0, data.floatSpeed * time, 0);
		LeanTween.move(obj, target, time).setOnComplete(() => {
			ObjectPoolManager.Unspawn(obj);
		});
	}
}
