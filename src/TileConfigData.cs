using UnityEngine;

/// <summary>
/// Board tuning values, on the GameManager object. Times are in seconds, speeds in units per
/// second, and the blocker layers are sprite z depths.
/// </summary>
public class TileConfigData : MonoBehaviour
{
	public float hintTime = 5f;
	public float tileSwapSpeed = 0.15f;
	public float tileSlideDelay = 0.1f;
	public float tileDropSpeed = 8f;
	public float spawnPause = 0.1f;
	public float destroyPause = 0.2f;
	public int rowCountMax = 9;

	public float blockerIceLayer = 0.1f;
	public float blockerHeavyIceLayer = 0.1f;
	public float blockerCrackedStoneLayer = -0.2f;
	public float blockerStoneLayer = -0.2f;
	public float blockerRockLayer = -0.2f;
	public float blockerCageLayer = -0.3f;
	public float blockerChameleonLayer = -0.3f;
	public float blockerColorStarLayer = -0.05f;
	public float blockerQuickSandLayer = -0.05f;
	public float blockerSpiderWebLayer = -0.3f;
}
