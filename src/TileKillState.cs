using UnityEngine;
using System;

/// <summary>
/// Removes a tile without a destroy: no score, no cell or neighbour events, no new tile. Used when
/// another tile takes this one's place, as when a double obstacle releases the tile inside it.
/// </summary>
[Serializable]
public class TileKillState : TileBaseState
{
		public TileKillState()
		{}

		public override void OnEnter(object data)
		{
				CleanUpTargetContainer();
				tile.Mute(true);
				tile.Hide();

				if(TileGameManager.Instance.activeTiles.Contains(tile))
					TileGameManager.Instance.activeTiles.Remove(tile);

				// Back to the pool on the next frame, once the state change has finished.
				ScheduledTaskManager.main.WaitForFrame(1).Then(delegate{
					if(ownerStateMachine.currentState == this)
						UnspawnMe();
				});
		}
}
