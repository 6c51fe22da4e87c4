/*
 * Runs a double-special effect that clears lines out from a tile's container. It plays horizontal
 * and vertical particles there and queues the Normal containers in that container's upward,
 * downward, left and right collections. Each direction is cleared by its own self-rescheduling
 * chain, one container per step, waiting two frames after each successful destroy. A chain runs
 * until its queue empties or a destroy fails, then sets its done flag. Three frames after the
 * start, a WaitUntil poll waits for all four flags, then clears the busy flags and adds the item
 * count and combo score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Group.Tool.ObjectPool;

public class StripeMatch : DoubleSpecialMatchBase
{
	private Task _doubleSpecialMergeRoutine;
	private RayCaster _raycaster;
	/// <summary>
	/// The data passed to DoubleSpecialMerge, reused by every destroy in all four chains.
	/// </summary>
	private TileStateData _unspawnData;

	/// <summary>
	/// Containers still to clear in each direction, in the order of the container's direction
	/// collections; KillUpLeftover and its three counterparts set their queue to null.
	/// </summary>
	private Queue<TileContainerBase> _upwardsContainerQueue = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _downwardContainerQueue = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _leftContainerQueue = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _rightContainerQueue = new Queue<TileContainerBase>();

	/// <summary>
	/// Each chain sets its flag when it finishes; WaitUnspawnDone needs all four.
	/// </summary>
	private bool _upwardsUnspawnDone;
	private bool _downwardsUnspawnDone;
	private bool _leftUnspawnDone;
    private bool _rightUnspawnDone;

	/// <summary>
	/// Built once here so every merge hands the same delegate to WaitUntil.
	/// </summary>
	private UntilTaskPredicate _waitUnspawnDoneDele;

	public StripeMatch(Tile tile)
	{
		_tile = tile;
		_waitUnspawnDoneDele = new UntilTaskPredicate(WaitUnspawnDone);
		Init();
		_currentContainer = _tile.GetCurrentContainer();
		_raycaster = _tile.GetRayCaster();
		effect = EffectLibrary.GetInstance();
	}

	public override void DoubleSpecialMerge(TileStateData data)
	{
		_unspawnData = data;

		// isDoubleSpecial and destroying stay set until the final callback, so they cover the
		// whole multi-frame clear.
		TileGameManager.Instance.isDoubleSpecial = true;
		_tile.destroying = true;
		// The shared data carries the matchNormal score into every Destruct and
		// ProcessDestroyByContainer call below; the double-special bonus is added separately at
		// the end.
		data.score = ConfigContext.Instance.configFiles.scorePoint.matchNormal;
		InitRayPosition();
		// Flags are reset before any chain starts; a chain whose queue is empty sets its flag
		// during its first call.
		_upwardsUnspawnDone = false;
		_downwardsUnspawnDone = false;
		_leftUnspawnDone = false;
		_rightUnspawnDone = false;
		tile.Destruct(data);
		effect.PlaySpecialParticleH(_currentContainer.GetPosition());
		effect.PlaySpecialParticleV(_currentContainer.GetPosition());
		// Only Normal containers are queued. Each is registered with AddContainterToProcessList
		// and its ground column marked changed before the chains start. The chains or the leftover
		// methods remove each one again, whether it was destroyed, skipped or left over.
		for (int i = 0; i < _currentContainer.upwardContainers.Length; i++)
		{
			if (_currentContainer.upwardContainers[i].containerType == TileContainerTypeEnum.Normal)
			{
				AddContainterToProcessList(_currentContainer.upwardContainers[i]);
				_currentContainer.upwardContainers[i].groundContainer.column.changed = true;
				_upwardsContainerQueue.Enqueue(_currentContainer.upwardContainers[i]);
			}
		}
		for (int i = 0; i< _currentContainer.downwardContainers.Length; i++)
		{
			if (_currentContainer.downwardContainers[i].containerType == TileContainerTypeEnum.Normal)
			{
				AddContainterToProcessList(_currentContainer.downwardContainers[i]);
				_currentContainer.downwardContainers[i].groundContainer.column.changed = true;
				_downwardContainerQueue.Enqueue(_currentContainer.downwardContainers[i]);
			}
		}
		for (int i = 0; i < _currentContainer.leftContainers.Count; i++)
		{
			if (_currentContainer.leftContainers[i].containerType == TileContainerTypeEnum.Normal)
			{
				AddContainterToProcessList(_currentContainer.leftContainers[i]);
				_currentContainer.leftContainers[i].groundContainer.column.changed = true;
				_leftContainerQueue.Enqueue(_currentContainer.leftContainers[i]);
			}
		}
		for ( int i = 0; i< _currentContainer.rightContainers.Count; i++)
		{
			if (_currentContainer.rightContainers[i].containerType == TileContainerTypeEnum.Normal)
			{
				AddContainterToProcessList(_currentContainer.rightContainers[i]);
				_currentContainer.rightContainers[i].groundContainer.column.changed = true;
				_rightContainerQueue.Enqueue(_currentContainer.rightContainers[i]);
			}
		}
		// The four chains start in the same frame; each returns once it schedules a two-frame wait
		// or finishes, and continues from its own callbacks.
		UpwardsContainerUnspawn ();
		DownwardsContainerUnspawn();
		LeftContainerUnspawn ();
		RightContainerUnspawn ();
        // Polling starts after three frames, then WaitUntil calls WaitUnspawnDone until all four
        // flags are true. For example, chains with 3, 5, 0 and 2 successful destroys take about 6,
        // 10, 0 and 4 frames, so the bonus lands around frame 10.
        ScheduledTaskManager.main.WaitForFrame(3).Then(()=>
            {
                ScheduledTaskManager.main.WaitUntil(_waitUnspawnDoneDele).Then(()=>
                {
                    _tile.destroying = false;
                    TileGameManager.Instance.isDoubleSpecial = false;
                    // The bonus counts one MatchTwoSpecial item and adds destroyTwoSpecial after
                    // GetComboScore scaling.
                    TileGameManager.Instance.IncreaseItemCount(ItemTypeEnum.MatchTwoSpecial);
                    int _comboScore = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroyTwoSpecial);
                    TileGameManager.Instance.IncreaseScoreCount(_comboScore);
                    return;
                });
                return;
            });
	}

	/// <summary>
	/// One step of the upward chain. An empty slot with no blockers is skipped, and so is an Item
	/// tile or one whose currentTile reports destroy or slide state; the next container is then
	/// tried in the same call. Otherwise ProcessDestroyByContainer runs. On true the chain
	/// continues two frames later. On false the line stops, the rest of the queue is released
	/// through KillUpLeftover and the direction is marked done.
	/// </summary>
	private void UpwardsContainerUnspawn()
	{
		if (_upwardsContainerQueue.Count > 0)
		{
			TileContainerBase c = _upwardsContainerQueue.Dequeue();
			var _currentTile2 = c.GetCurrentTile();
			if (_currentTile2 == null)
			{
				// A null blocker list counts as none, so the empty container is skipped.
				var _blockers2 = c.GetCurrentBlockers();
				if (_blockers2 == null || _blockers2.Count <= 0)
				{
					RemoveContainerFromProcessList(c);
					UpwardsContainerUnspawn();
					return;
				}

				if (ProcessDestroyByContainer(c, _unspawnData))
				{
					// The two-frame wait paces the line at one destroy per two frames; the lambda
					// captures this call's c, so the right container leaves the process list.
					ScheduledTaskManager.main.WaitForFrame(2).Then(()=>
						{
							RemoveContainerFromProcessList(c);
							UpwardsContainerUnspawn();
							return;
						});
				}
				else
				{
					RemoveContainerFromProcessList(c);
					KillUpLeftover();
					_upwardsUnspawnDone = true;
				}
			}
			else
			{
				// These tiles are skipped without a destroy and do not stop the line.
				if (_currentTile2.tileType == TileTypeEnum.Item || _currentTile2.currentTile.TestDestroyState() || _currentTile2.currentTile.TestSlideState())
				{
					RemoveContainerFromProcessList(c);
					UpwardsContainerUnspawn();
					return;
				}

				if (ProcessDestroyByContainer(c, _unspawnData))
				{
					ScheduledTaskManager.main.WaitForFrame(2).Then(()=>
						{
							RemoveContainerFromProcessList(c);
							UpwardsContainerUnspawn();
							return;
						});
				}
				else
				{
					RemoveContainerFromProcessList(c);
					KillUpLeftover();
					_upwardsUnspawnDone = true;
				}
			}
		}
		else
		{
			// An empty queue ends the chain, including a chain that never had anything queued.
			_upwardsUnspawnDone = true;
		}
	}

	/// <summary>
	/// Same steps as the upward chain over the downward queue, releasing leftovers through
	/// KillDownLeftover when a destroy fails.
	/// </summary>
	private void DownwardsContainerUnspawn()
	{
		if (_downwardContainerQueue.Count > 0)
		{
			TileContainerBase c2 = _downwardContainerQueue.Dequeue();
			var _currentTile3 = c2.GetCurrentTile();
			if (_currentTile3 == null)
			{
				var _blockers3 = c2.GetCurrentBlockers();
				if (_blockers3 == null || _blockers3.Count <= 0)
				{
					RemoveContainerFromProcessList(c2);
					DownwardsContainerUnspawn();
					return;
				}

				if (ProcessDestroyByContainer(c2, _unspawnData))
				{
					ScheduledTaskManager.main.WaitForFrame(2).Then(()=>
						{
							RemoveContainerFromProcessList(c2);
							DownwardsContainerUnspawn();
							return;
						});
				} 
				else
				{
					RemoveContainerFromProcessList(c2);
					KillDownLeftover();
					_downwardsUnspawnDone = true;
				}
			}
			else
			{
				if (_currentTile3.tileType == TileTypeEnum.Item || _currentTile3.currentTile.TestDestroyState() || _currentTile3.currentTile.TestSlideState())
				{
					RemoveContainerFromProcessList(c2);
					DownwardsContainerUnspawn();
					return;
				}

				if (ProcessDestroyByContainer(c2, _unspawnData))
				{
					ScheduledTaskManager.main.WaitForFrame(2).Then(()=>
					{
						RemoveContainerFromProcessList(c2);
						DownwardsContainerUnspawn();
						return;
					});
				} 
				else
				{
					RemoveContainerFromProcessList(c2);
					KillDownLeftover();
					_downwardsUnspawnDone = true;
				}
			}
		}
		else
		{
			_downwardsUnspawnDone = true;
		}
	}
    
    /// <summary>
    /// Same steps as the upward chain over the left queue, with KillLeftLeftover on a failed
    /// destroy.
    /// </summary>
    private void LeftContainerUnspawn()
	{
		if (_leftContainerQueue.Count > 0)
		{
			TileContainerBase c3 = _leftContainerQueue.Dequeue();
			var _currentTile = c3.GetCurrentTile();
			if (_currentTile == null)
			{
				var _blockers = c3.GetCurrentBlockers();
				if (_blockers == null || _blockers.Count <= 0)
				{
					RemoveContainerFromProcessList(c3);
					LeftContainerUnspawn();
					return;
				}

				if (ProcessDestroyByContainer(c3, _unspawnData))
				{
					ScheduledTaskManager.main.WaitForFrame(2).Then(()=>
						{
							RemoveContainerFromProcessList(c3);
							LeftContainerUnspawn();
							return;
						});
				}
				else
				{
					RemoveContainerFromProcessList(c3);
					KillLeftLeftover();
					_leftUnspawnDone = true;
				}
			}
			else
			{
				if (_currentTile.tileType == TileTypeEnum.Item || _currentTile.currentTile.TestDestroyState() || _currentTile.currentTile.TestSlideState())
				{
					RemoveContainerFromProcessList(c3);
					LeftContainerUnspawn();
					return;
				}

				if (ProcessDestroyByContainer(c3, _unspawnData))
				{
					ScheduledTaskManager.main.WaitForFrame(2).Then(()=>
						{
							RemoveContainerFromProcessList(c3);
							LeftContainerUnspawn();
							return;
						});
				}
				else
				{
					RemoveContainerFromProcessList(c3);
					KillLeftLeftover();
					_leftUnspawnDone = true;
				}
			}
		}
		else
		{
			_leftUnspawnDone = true;
		}
	}

	/// <summary>
	/// Same steps as the upward chain over the right queue, with KillRightLeftover on a failed
	/// destroy.
	/// </summary>
	private void RightContainerUnspawn()
	{
		if (_rightContainerQueue.Count > 0)
		{
			TileContainerBase c4 = _rightContainerQueue.Dequeue();
			var _currentTile4 = c4.GetCurrentTile();
			if (_currentTile4 == null)
			{
				var _blockers4 = c4.GetCurrentBlockers();
				if (_blockers4 == null || _blockers4.Count <= 0)
				{
					RemoveContainerFromProcessList(c4);
					RightContainerUnspawn();
					return;
				}

				if (ProcessDestroyByContainer(c4, _unspawnData))
				{

					ScheduledTaskManager.main.WaitForFrame(2).Then(()=>
						{
							RemoveContainerFromProcessList(c4);
							RightContainerUnspawn();
							return;
						});
				}
				else                                   
				{
					RemoveContainerFromProcessList(c4);
					KillRightLeftover();
					_rightUnspawnDone = true;
				}

			}
			else
			{
				if (_currentTile4.tileType == TileTypeEnum.Item || _currentTile4.currentTile.TestDestroyState() || _currentTile4.currentTile.TestSlideState())
				{
					RemoveContainerFromProcessList(c4);
					RightContainerUnspawn();
					return;
				}

				if (ProcessDestroyByContainer(c4, _unspawnData))
				{

					ScheduledTaskManager.main.WaitForFrame(2).Then(()=>
						{
							RemoveContainerFromProcessList(c4);
							RightContainerUnspawn();
							return;
						});
				}
				else
				{
					RemoveContainerFromProcessList(c4);
					KillRightLeftover();
					_rightUnspawnDone = true;
				}
			}
		}
		else
		{
			_rightUnspawnDone = true;
		}
	}

	/// <summary>
	/// Takes every container still queued upward off the process list, then clears and nulls the
	/// queue. It runs only just before the direction is marked done, so the chain does not read the
	/// queue again.
	/// </summary>
	private void KillUpLeftover()
	{
		if (_upwardsContainerQueue.Count > 0)
		{
			foreach (TileContainerBase containerBase in _upwardsContainerQueue)
			{
				RemoveContainerFromProcessList(containerBase);
			}
		}
		_upwardsContainerQueue.Clear();
		_upwardsContainerQueue = null;
	}

	private void KillDownLeftover()
	{
		if (_downwardContainerQueue.Count > 0)
		{
			foreach (TileContainerBase containerBase in _downwardContainerQueue)
			{
				RemoveContainerFromProcessList(containerBase);
			}
		}
		_downwardContainerQueue.Clear();
		_downwardContainerQueue = null;
	}

	private void KillLeftLeftover()
	{
		if (_leftContainerQueue.Count > 0)
		{
			foreach (TileContainerBase containerBase in _leftContainerQueue)
			{
				RemoveContainerFromProcessList(containerBase);
			}
		}
		_leftContainerQueue.Clear();
		_leftContainerQueue = null;
	}

	private void KillRightLeftover()
	{
		if (_rightContainerQueue.Count > 0)
		{
			foreach (TileContainerBase containerBase in _rightContainerQueue)
			{
				RemoveContainerFromProcessList(containerBase);
			}
		}
		_rightContainerQueue.Clear();
		_rightContainerQueue = null;
	}

	/// <summary>
	/// Polled by WaitUntil; the elapsed time is ignored and only the four flags decide.
	/// </summary>
	private bool WaitUnspawnDone(float elapse)
	{
        if (_upwardsUnspawnDone && _downwardsUnspawnDone && _leftUnspawnDone && _rightUnspawnDone)
        {
            return true;
        }
		return false;
	}
}
