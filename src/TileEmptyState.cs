using UnityEngine;
using System;

/// <summary>
/// The state a tile's machine starts in, before the tile is set up; it does nothing.
/// </summary>
[Serializable]
public class TileEmptyState : TileBaseState
{
		public TileEmptyState()
		{
				stateName = StateEnum.EmptyState;
		}
}
