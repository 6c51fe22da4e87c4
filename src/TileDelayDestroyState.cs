using UnityEngine;
using System;

/// <summary>
/// Waits destroyPause seconds, tells the tile's listeners that the cell is about to empty, then
/// destroys the tile with the data it was given.
/// </summary>
[Serializable]
public class TileDelayDestroyState : TileBaseState
{
		private object _data;
		private float _delay;
		private float _elapsed;
		private bool _fired;

		public TileDelayDestroyState()
		{}

		public override void OnEnter(object data)
		{
				_data = data;
				_delay = TileGameManager.Instance.configData.destroyPause;
				_elapsed = 0f;
				_fired = false;
		}

		public override void OnUpdate()
		{
				_elapsed += Time.deltaTime;
				if(!_fired && _elapsed >= _delay)
				{
					_fired = true;
					tile.OnDelayContainerBelowEmpty(_currentContainer);
					tile.GoDestroyState(_data);
				}
		}
}
