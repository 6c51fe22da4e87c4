/*
 * Destroys tiles in eight directions out from the merged tile. Ray casts collect Normal containers
 * to the left, right, up and down, and the center container's own diagonal lists supply the four
 * diagonals. Each direction has its own queue and done flag, and its Unspawn method walks that
 * queue on its own schedule. It skips empty or busy cells at once and pauses two frames after each
 * container that ProcessDestroyByContainer clears. A direction ends when its queue runs out, or
 * when that call returns false, which runs the direction's leftover cleanup and drops the queue.
 * Once all eight flags are set, a final 0.05-second wait clears the busy flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CombinationCrossMatch : DoubleSpecialMatchBase {
	/// <summary>
	/// One queue per direction. Containers enter in the order the ray cast or diagonal list gives
	/// them and are processed front to back.
	/// </summary>
	private Queue<TileContainerBase> _leftContainers = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _rightContainers = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _upwardContainers = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _downwardContainers = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _upLeftContainers = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _upRightContainers = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _downLeftContainers = new Queue<TileContainerBase>();
	private Queue<TileContainerBase> _downRightContainers = new Queue<TileContainerBase>();
	
	private RayCaster _raycaster;
	private TileStateData _unspawnData;

	/// <summary>
	/// Each flag is set when its direction finishes, whether the queue ran out or a blocker stopped
	/// it. WaitDestroyToBeDone needs all eight.
	/// </summary>
	private bool left;
	private bool right;
	private bool up;
	private bool down;
	private bool leftUp;
	private bool rightUp;
	private bool leftDown;
	private bool rightDown;

	private UntilTaskPredicate _waitDestroyDele;

	/// <summary>
	/// The container and ray caster are taken once here, so the cross is centered on the container
	/// the tile held when this object was built.
	/// </summary>
	public CombinationCrossMatch(Tile tile){
		_tile = tile;
		Init();
		_currentContainer = _tile.GetCurrentContainer();
		_raycaster = _tile.GetRayCaster();
		effect = EffectLibrary.GetInstance();
	}
	
	/// <summary>
	/// The ray positions are set up before the routine runs, because every cast in it reads them.
	/// </summary>
	public override void DoubleSpecialMerge(TileStateData data){
		_unspawnData = data;
		
		InitRayPosition();

		_waitDestroyDele = WaitDestroyToBeDone;
		
		// The flags are reset on every merge, so a second merge on the same object does not count
		// as finished at once.
		left = false;
		right = false;
		up = false;
		down = false;
		leftUp = false;
		rightUp = false;
		leftDown = false;
		rightDown = false;
		TileGameManager.Instance.IncreaseItemCount(ItemTypeEnum.MatchSpecialAndT);
		int comboPoint = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroySpecialAndT);
		TileGameManager.Instance.IncreaseScoreCount(comboPoint);
		DoubleSpecialMergeRoutine(data);
	}

	private void DoubleSpecialMergeRoutine(TileStateData data) {
		TileGameManager.Instance.isDoubleSpecial = true;
		_tile.destroying = true;

		data.score = ConfigContext.Instance.configFiles.scorePoint.matchNormal;
		// The center tile is destroyed first. All four effects then play at its container's
		// position.
		_tile.Destruct (data);

		effect.PlaySpecialT (_currentContainer.GetPosition ());
		effect.PlaySpecialParticleH (_currentContainer.GetPosition ());
		effect.PlaySpecialParticleV (_currentContainer.GetPosition ());
		effect.PlayTileDestroy (_currentContainer.GetPosition ());

		_leftContainers.Clear ();
		// The cast reaches 30 units and is filtered by _cLayerMask. Every hit is expected to carry
		// a TileContainerBase component.
		RaycastHit2D[] leftContainerArray = _raycaster.CastRayLeftAll (_leftRayCastPoint, 30, _cLayerMask);
		foreach (RaycastHit2D hit in leftContainerArray) {
			TileContainerBase container = hit.collider.GetComponent<TileContainerBase>();
			// Only Normal containers are queued, and others do not end the line. For example, hits
			// Normal, non-Normal, Normal give a queue of two. Each queued container is added to
			// the process list and its column is marked changed.
			if(container.containerType == TileContainerTypeEnum.Normal) {
				AddContainterToProcessList(container);
				container.groundContainer.column.changed = true;
				_leftContainers.Enqueue(container);
			}
		}
		
		_rightContainers.Clear ();
		RaycastHit2D[] rightContainerArray = _raycaster.CastRayRightAll (_rightRayCastPoint, 30, _cLayerMask);
		foreach (RaycastHit2D hit in rightContainerArray) {
			TileContainerBase container = hit.collider.GetComponent<TileContainerBase>();
			if(container.containerType == TileContainerTypeEnum.Normal) {
				AddContainterToProcessList(container);
				container.groundContainer.column.changed = true;
				_rightContainers.Enqueue(container);
			}
		}
		
		_upwardContainers.Clear ();
		RaycastHit2D[] upContainerArray = _raycaster.CastRayUpAll (_upRayCastPoint, 30, _cLayerMask);
		foreach (RaycastHit2D hit in upContainerArray) {
			TileContainerBase container = hit.collider.GetComponent<TileContainerBase>();
			if(container.containerType == TileContainerTypeEnum.Normal) {
				AddContainterToProcessList(container);
				container.groundContainer.column.changed = true;
				_upwardContainers.Enqueue(container);
			}
		}

		_downwardContainers.Clear ();
		RaycastHit2D[] downContainerArray = _raycaster.CastRayDownAll (_downRayCastPoint, 30, _cLayerMask);
		foreach (RaycastHit2D hit in downContainerArray) {
			TileContainerBase container = hit.collider.GetComponent<TileContainerBase>();
			if(container.containerType == TileContainerTypeEnum.Normal) {
				AddContainterToProcessList(container);
				container.groundContainer.column.changed = true;
				_downwardContainers.Enqueue(container);
			}
		}

		// The diagonals use lists that the container already holds instead of ray casts, with the
		// same Normal filter and bookkeeping.
		_upLeftContainers.Clear ();
		foreach (TileContainerBase container in _currentContainer.leftUpContainers) {
			if(container.containerType == TileContainerTypeEnum.Normal) {
				AddContainterToProcessList(container);
				container.groundContainer.column.changed = true;
				_upLeftContainers.Enqueue(container);
			}
		}
		
		_upRightContainers.Clear ();
		foreach (TileContainerBase container in _currentContainer.rightUpContainers) {
			if(container.containerType == TileContainerTypeEnum.Normal) {
				AddContainterToProcessList(container);
				container.groundContainer.column.changed = true;
				_upRightContainers.Enqueue(container);
			}
		}

		_downLeftContainers.Clear ();
		foreach (TileContainerBase container in _currentContainer.leftDownContainers) {
			if(container.containerType == TileContainerTypeEnum.Normal) {
				AddContainterToProcessList(container);
				container.groundContainer.column.changed = true;
				_downLeftContainers.Enqueue(container);
			}
		}
		
		_downRightContainers.Clear ();
		foreach (TileContainerBase container in _currentContainer.rightDownContainers) {
			if(container.containerType == TileContainerTypeEnum.Normal) {
				AddContainterToProcessList(container);
				container.groundContainer.column.changed = true;
				_downRightContainers.Enqueue(container);
			}
		}

		// All eight directions start in the same frame and then run independently. One direction
		// waiting on a blocker does not hold up the others.
		UnspawnUp ();
		UnspawnDown ();
		UnspawnLeft ();
		UnspawnRight ();
		UnspawnRightUp ();
		UnspawnLeftUp ();
		UnspawnRightDown ();
		UnspawnLeftDown ();

		// After all eight directions report done, a further 0.05 s passes before the
		// double-special flag and the tile's destroying flag are cleared.
		ScheduledTaskManager.main.WaitUntil (_waitDestroyDele).Then (delegate {
			ScheduledTaskManager.main.WaitFor(0.05f).Then(delegate {
				TileGameManager.Instance.isDoubleSpecial = false;
				_tile.destroying = false;
			});
		});
	}

	/// <summary>
	/// Takes one container from the left queue. Cells needing no work lead straight to the next
	/// container in the same call. A cell that ProcessDestroyByContainer reports as cleared leads
	/// to the next container after two frames. A false result ends the left direction.
	/// </summary>
	private void UnspawnLeft() {
		if (_leftContainers.Count > 0) {
			TileContainerBase c = _leftContainers.Dequeue ();
			Tile t = c.GetCurrentTile ();
			// A container with no tile and no blockers is only removed from the process list and
			// passed over. For example, a queue of empty, empty, tile clears both empty cells in
			// one call stack and reaches the tile.
			if (t == null) {
				List<Blocker> blockers = c.GetCurrentBlockers();
				if(blockers == null || blockers.Count <= 0) {
					RemoveContainerFromProcessList(c);
					UnspawnLeft();
				}
				else {
					// The container has blockers but no tile, so the blockers are handled through
					// the container.
					bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
					if(clearByBlocker) {
						// The two-frame pause lets the destruction of this cell begin before the
						// next cell in the line is touched.
						ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
							RemoveContainerFromProcessList(c);
							UnspawnLeft();
						});
					}
					else {
						// A false result means this cell stops the line. Leftover handling runs,
						// the rest of the queue is discarded, and the direction is marked done.
						RemoveContainerFromProcessList(c);
						KillTilesLeftLeftover();
						_leftContainers.Clear();
						_leftContainers = null;
						left = true;
					}
				}
			} else if (t.tileType == TileTypeEnum.Item || t.currentTile.TestDestroyState() || t.currentTile.TestSlideState()) {
				RemoveContainerFromProcessList(c);
				UnspawnLeft ();
			} else {
				bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
				if(clearByBlocker) {
					ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
						RemoveContainerFromProcessList(c);
						UnspawnLeft();
					});
				}
				else {
					RemoveContainerFromProcessList(c);
					KillTilesLeftLeftover();
					_leftContainers.Clear();
					_leftContainers = null;
					left = true;
				}
			}
		}
		else {
			// This branch also ends the direction after its last container, because every path
			// that keeps going comes back here with an empty queue.
			left = true;
		}
	}
	
	/// <summary>
	/// This does the same steps as UnspawnLeft on the right queue. When stopped it runs
	/// KillTilesRightLeftover and sets right.
	/// </summary>
	private void UnspawnRight() {
		if (_rightContainers.Count > 0) {
			TileContainerBase c = _rightContainers.Dequeue ();
			Tile t = c.GetCurrentTile ();
			// An empty, blocker-free cell is skipped in the same frame.
			if (t == null) {
				List<Blocker> blockers = c.GetCurrentBlockers();
				if(blockers == null || blockers.Count <= 0) {
					RemoveContainerFromProcessList(c);
					UnspawnRight();
				}
				else {
					bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
					if(clearByBlocker) {
						ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
							RemoveContainerFromProcessList(c);
							UnspawnRight();
						});
					}
					else {
						// A false result from the container ends the right direction.
						RemoveContainerFromProcessList(c);
						KillTilesRightLeftover();
						_rightContainers.Clear();
						_rightContainers = null;
						right = true;
					}
				}
			} else if (t.tileType == TileTypeEnum.Item || t.currentTile.TestDestroyState() || t.currentTile.TestSlideState()) {
				RemoveContainerFromProcessList(c);
				UnspawnRight ();
			} else {
				bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
				if(clearByBlocker) {
					ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
						RemoveContainerFromProcessList(c);
						UnspawnRight();
					});
				}
				else {
					RemoveContainerFromProcessList(c);
					KillTilesRightLeftover();
					_rightContainers.Clear();
					_rightContainers = null;

					right = true;
				}
			}
		}
		else {
			// An empty queue marks the right direction done.
			right = true;
		}
	}
	
	/// <summary>
	/// This does the same steps as UnspawnLeft on the upward queue. When stopped it runs
	/// KillTilesUpLeftover and sets up.
	/// </summary>
	private void UnspawnUp() {
		if (_upwardContainers.Count > 0) {
			TileContainerBase c = _upwardContainers.Dequeue ();
			Tile t = c.GetCurrentTile ();
			if (t == null) {
				List<Blocker> blockers = c.GetCurrentBlockers();
				if(blockers == null || blockers.Count <= 0) {
					RemoveContainerFromProcessList(c);
					UnspawnUp();
				}
				else {
					// The cell has blockers but no tile. A true result continues after two frames.
					bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
					if(clearByBlocker) {
						ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
							RemoveContainerFromProcessList(c);
							UnspawnUp();
						});
					}
					else {
						RemoveContainerFromProcessList(c);
						KillTilesUpLeftover();
						_upwardContainers.Clear();
						_upwardContainers = null;
						up = true;
					}
				}
			} else if (t.tileType == TileTypeEnum.Item || t.currentTile.TestDestroyState() || t.currentTile.TestSlideState()) {
				RemoveContainerFromProcessList(c);
				UnspawnUp ();
			} else {
				bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
				if(clearByBlocker) {
					ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
						RemoveContainerFromProcessList(c);
						UnspawnUp();
					});
				}
				else {
					// A false result ends the upward direction and drops its queue.
					RemoveContainerFromProcessList(c);
					KillTilesUpLeftover();
					_upwardContainers.Clear();
					_upwardContainers = null;
					up = true;
				}
			}
		}
		else {
			// An empty queue marks the upward direction done.
			up = true;
		}
	}
	
	/// <summary>
	/// This does the same steps as UnspawnLeft on the downward queue. When stopped it runs
	/// KillTilesDownLeftover and sets down.
	/// </summary>
	private void UnspawnDown() {
		if (_downwardContainers.Count > 0) {
			TileContainerBase c = _downwardContainers.Dequeue ();
			Tile t = c.GetCurrentTile ();
			if (t == null) {
				List<Blocker> blockers = c.GetCurrentBlockers();
				if(blockers == null || blockers.Count <= 0) {
					RemoveContainerFromProcessList(c);
					UnspawnDown();
				}
				else {
					// The cell has blockers but no tile. A true result continues after two frames.
					bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
					if(clearByBlocker) {
						ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
							RemoveContainerFromProcessList(c);
							UnspawnDown();
						});
					}
					else {
						RemoveContainerFromProcessList(c);
						KillTilesDownLeftover();
						_downwardContainers.Clear();
						_downwardContainers = null;
						down = true;
					}
				}
			} else if (t.tileType == TileTypeEnum.Item || t.currentTile.TestDestroyState() || t.currentTile.TestSlideState()) {
				RemoveContainerFromProcessList(c);
				UnspawnDown ();
			} else {
				bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
				if(clearByBlocker) {
					ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
						RemoveContainerFromProcessList(c);
						UnspawnDown();
					});
				}
				else {
					// A false result ends the downward direction and drops its queue.
					RemoveContainerFromProcessList(c);
					KillTilesDownLeftover();
					_downwardContainers.Clear();
					_downwardContainers = null;

					down = true;
				}
			}
		}
		else {
			// An empty queue marks the downward direction done.
			down = true;
		}
	}
	
	/// <summary>
	/// This does the same steps as UnspawnLeft on the up-left diagonal queue. When stopped it runs
	/// KillTilesLeftUpLeftover and sets leftUp.
	/// </summary>
	private void UnspawnLeftUp() {
		if (_upLeftContainers.Count > 0) {
			TileContainerBase c = _upLeftContainers.Dequeue ();
			Tile t = c.GetCurrentTile ();
			if (t == null) {
				List<Blocker> blockers = c.GetCurrentBlockers();
				if(blockers == null || blockers.Count <= 0) {
					RemoveContainerFromProcessList(c);
					UnspawnLeftUp();
				}
				else {
					// The cell has blockers but no tile. A true result continues after two frames.
					bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
					if(clearByBlocker) {
						ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
							RemoveContainerFromProcessList(c);
							UnspawnLeftUp();
						});
					}
					else {
						RemoveContainerFromProcessList(c);
						KillTilesLeftUpLeftover();
						_upLeftContainers.Clear();
						_upLeftContainers = null;
						leftUp = true;
					}
				}
			} else if (t.tileType == TileTypeEnum.Item || t.currentTile.TestDestroyState() || t.currentTile.TestSlideState()) {
				RemoveContainerFromProcessList(c);
				UnspawnLeftUp ();
			} else {
				bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
				if(clearByBlocker) {
					ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
						RemoveContainerFromProcessList(c);
						UnspawnLeftUp();
					});
				}
				else {
					// A false result ends this diagonal and drops its queue.
					RemoveContainerFromProcessList(c);
					KillTilesLeftUpLeftover();
					_upLeftContainers.Clear();
					_upLeftContainers = null;
					leftUp = true;
				}
			}
		}
		else {
			// An empty queue marks the up-left diagonal done.
			leftUp = true;
		}
	}
	
	/// <summary>
	/// This does the same steps as UnspawnLeft on the up-right diagonal queue. When stopped it runs
	/// KillTilesRighUpLeftover and sets rightUp.
	/// </summary>
	private void UnspawnRightUp() {
		if (_upRightContainers.Count > 0) {
			TileContainerBase c = _upRightContainers.Dequeue ();
			Tile t = c.GetCurrentTile ();
			if (t == null) {
				List<Blocker> blockers = c.GetCurrentBlockers();
				if(blockers == null || blockers.Count <= 0) {
					RemoveContainerFromProcessList(c);
					UnspawnRightUp();
				}
				else {
					// The cell has blockers but no tile. A true result continues after two frames.
					bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
					if(clearByBlocker) {
						ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
							RemoveContainerFromProcessList(c);
							UnspawnRightUp();
						});
					}
					else {
						RemoveContainerFromProcessList(c);
						KillTilesRighUpLeftover();
						_upRightContainers.Clear();
						_upRightContainers = null;
						rightUp = true;
					}
				}
			} else if (t.tileType == TileTypeEnum.Item || t.currentTile.TestDestroyState() || t.currentTile.TestSlideState()) {
				RemoveContainerFromProcessList(c);
				UnspawnRightUp ();
			} else {
				bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
				if(clearByBlocker) {
					ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
						RemoveContainerFromProcessList(c);
						UnspawnRightUp();
					});
				}
				else {
					// A false result ends this diagonal and drops its queue.
					RemoveContainerFromProcessList(c);
					KillTilesRighUpLeftover();
					_upRightContainers.Clear();
					_upRightContainers = null;
					rightUp = true;
				}
			}
		}
		else {
			// An empty queue marks the up-right diagonal done.
			rightUp = true;
		}
	}
	
	/// <summary>
	/// This does the same steps as UnspawnLeft on the down-left diagonal queue. When stopped it
	/// runs KillTilesLeftDownLeftover and sets leftDown.
	/// </summary>
	private void UnspawnLeftDown() {
		if (_downLeftContainers.Count > 0) {
			TileContainerBase c = _downLeftContainers.Dequeue ();
			Tile t = c.GetCurrentTile ();
			if (t == null) {
				List<Blocker> blockers = c.GetCurrentBlockers();
				if(blockers == null || blockers.Count <= 0) {
					RemoveContainerFromProcessList(c);
					UnspawnLeftDown();
				}
				else {
					// The cell has blockers but no tile. A true result continues after two frames.
					bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
					if(clearByBlocker) {
						ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
							RemoveContainerFromProcessList(c);
							UnspawnLeftDown();
						});
					}
					else {
						RemoveContainerFromProcessList(c);
						KillTilesLeftDownLeftover();
						_downLeftContainers.Clear();
						_downLeftContainers = null;
						leftDown = true;
					}
				}
			} else if (t.tileType == TileTypeEnum.Item || t.currentTile.TestDestroyState() || t.currentTile.TestSlideState()) {
				RemoveContainerFromProcessList(c);
				UnspawnLeftDown ();
			} else {
				bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
				if(clearByBlocker) {

					ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
						RemoveContainerFromProcessList(c);
						UnspawnLeftDown();
					});
				}
				else {
					// A false result ends this diagonal and drops its queue.
					RemoveContainerFromProcessList(c);
					KillTilesLeftDownLeftover();
					_downLeftContainers.Clear();
					_downLeftContainers = null;
					leftDown = true;
				}
			}
		}
		else {
			// An empty queue marks the down-left diagonal done.
			leftDown = true;
		}
	}
	
	/// <summary>
	/// This does the same steps as UnspawnLeft on the down-right diagonal queue. When stopped it
	/// runs KillTilesRightDownLeftover and sets rightDown.
	/// </summary>
	private void UnspawnRightDown() {
		if (_downRightContainers.Count > 0) {
			
			TileContainerBase c = _downRightContainers.Dequeue ();
			Tile t = c.GetCurrentTile ();
			if (t == null) {
				List<Blocker> blockers = c.GetCurrentBlockers();
				if(blockers == null || blockers.Count <= 0) {
					RemoveContainerFromProcessList(c);
					UnspawnRightDown();
				}
				else {
					// The cell has blockers but no tile. A true result continues after two frames.
					bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
					if(clearByBlocker) {
						ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
							RemoveContainerFromProcessList(c);
							UnspawnRightDown();
						});
					}
					else {
						RemoveContainerFromProcessList(c);
						KillTilesRightDownLeftover();
						_downRightContainers.Clear();
						_downRightContainers = null;
						rightDown = true;
					}
				}
			} else if (t.tileType == TileTypeEnum.Item || t.currentTile.TestDestroyState() || t.currentTile.TestSlideState()) {
				RemoveContainerFromProcessList(c);
				UnspawnRightDown ();
			} else {
				bool clearByBlocker = ProcessDestroyByContainer(c, _unspawnData);
				if(clearByBlocker) {
					ScheduledTaskManager.main.WaitForFrame(2).Then(delegate {
						RemoveContainerFromProcessList(c);
						UnspawnRightDown();
					});
				}
				else {
					// A false result ends this diagonal and drops its queue.
					RemoveContainerFromProcessList(c);
					KillTilesRightDownLeftover();
					_downRightContainers.Clear();
					_downRightContainers = null;
					rightDown = true;
				}
			}
		}
		else {
			// An empty queue marks the down-right diagonal done.
			rightDown = true;
		}
	}

	/// <summary>
	/// The elapsed time is ignored. The result is true only once every one of the eight direction
	/// flags has been set.
	/// </summary>
	private bool WaitDestroyToBeDone(float elapse) {
		if (left && right && up && down && leftUp && rightUp && leftDown && rightDown) {
			return true;
		}
		return false;
	}
}
