using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shuffled copies of lists; the given list is left as it is.
/// </summary>
public static class RandomizeListTool
{
	public static List<TileContainerBase> RandomizeContainerList(List<TileContainerBase> list)
	{
		return Randomize(list);
	}

	public static List<Tile> RandomizeTileList(List<Tile> list)
	{
		return Randomize(list);
	}

	private static List<T> Randomize<T>(List<T> list)
	{
		List<T> result = new List<T>(list);
		for (int i = result.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T temp = result[i];
			result[i] = result[j];
			result[j] = temp;
		}
		return result;
	}
}
