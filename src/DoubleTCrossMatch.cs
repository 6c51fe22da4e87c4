using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Two T specials swapped together: the 5x5 block around the merged tile is cleared in two waves,
/// first the 3x3 ring next to it, then the ring one step beyond (the rings MixedCrossMatch
/// collects). It scores destroyTwoT once, and every cell cleared scores as a normal match.
/// </summary>
public class DoubleTCrossMatch : DoubleSpecialMatchBase
{
	private List<TileContainerBase> _innerRing = new List<TileContainerBase>();
	private List<TileContainerBase> _externRing = new List<TileContainerBase>();
	private TileStateData _unspawnData;

	public DoubleTCrossMatch(Tile tile)
	{
		_tile = tile;
		Init();
		_currentContainer = _tile.GetCurrentContainer();
		effect = EffectLibrary.GetInstance();
	}

	public override void DoubleSpecialMerge(TileStateData data)
	{
		_unspawnData = data;
		TileGameManager.Instance.isDoubleSpecial = true;
		_tile.destroying = true;

		TileGameManager.Instance.IncreaseItemCount(ItemTypeEnum.MatchTwoSpecial);
		int comboPoint = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroyTwoT);
		TileGameManager.Instance.IncreaseScoreCount(comboPoint);

		data.score = ConfigContext.Instance.configFiles.scorePoint.matchNormal;
		_tile.Destruct(data);
		effect.PlaySpecialT(_currentContainer.GetPosition());

		// Every cell of both rings is marked for processing at once, so the columns are not
		// refilled until the last wave has passed.
		for (int dx = -2; dx <= 2; dx++)
		{
			for (int dy = -2; dy <= 2; dy++)
			{
				TileContainerBase c = Step(_currentContainer, dx, dy);
				if (c == null || c == _currentContainer || c.containerType != TileContainerTypeEnum.Normal)
					continue;

				List<TileContainerBase> ring = Mathf.Abs(dx) <= 1 && Mathf.Abs(dy) <= 1 ? _innerRing : _externRing;
				if (!ring.Contains(c))
				{
					ring.Add(c);
					AddContainterToProcessList(c);
					c.groundContainer.column.changed = true;
				}
			}
		}

		// The swapped partner is settled one frame after the merge, so the first wave waits two.
		ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
			ProcessRing(_innerRing);
			ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
				ProcessRing(_externRing);
				ScheduledTaskManager.main.WaitForFrame(3).Then(delegate {
					TileGameManager.Instance.isDoubleSpecial = false;
					_tile.destroying = false;
				});
			});
		});
	}

	private void ProcessRing(List<TileContainerBase> ring)
	{
		ProcessContainers(ring, _unspawnData);
		foreach (TileContainerBase c in ring)
		{
			RemoveContainerFromProcessList(c);
		}
	}

	/// <summary>
	/// The container dx cells to the right and dy cells up, walked through the neighbour links;
	/// null when the walk leaves the board.
	/// </summary>
	private TileContainerBase Step(TileContainerBase c, int dx, int dy)
	{
		for (; c != null && dx > 0; dx--) c = c.neighborRight;
		for (; c != null && dx < 0; dx++) c = c.neighborLeft;
		for (; c != null && dy > 0; dy--) c = c.neighborUp;
		for (; c != null && dy < 0; dy++) c = c.neighborDown;
		return c;
	}
}
