using UnityEngine;
using System;

/// <summary>
/// Collects an item that has reached the bottom of its column. The item leaves its cell at once
/// (the column refills it) and sinks into the item receiver below the board; while it does, the
/// tile is marked inItemReciever so that the level is not judged. On arrival its score is counted,
/// the collect goal hears of it (IncreaseItemCount), one item fewer is on screen and the tile goes
/// back to the pool.
/// </summary>
[Serializable]
public class TileItemDestroyState : TileBaseState
{
		private float _receiveTime = 0.3f;

		public TileItemDestroyState()
		{}

		public override void InitState()
		{
				base.InitState();

				stateName = StateEnum.TileItemDestroyState;
		}

		public override void OnEnter(object data)
		{
				tile.inItemReciever = true;
				tile.Mute(true);
				CleanUpTargetContainer();

				if(_currentContainer == null)
					_currentContainer = GetCurrentContainer();

				Vector3 target = _transform.position;
				if(_currentContainer != null)
				{
					_currentContainer.haveStockTile = false;
					_currentContainer.containerState = TileContainerStateEnum.Unfilled;
					if(_currentContainer.currentTile == tile)
						_currentContainer.currentTile = null;
					_currentContainer.TriggerSpawnAndDropEvaluate();
					if(_currentContainer.groundContainer != null)
						target = _currentContainer.groundContainer.GetPosition();
				}

				LeanTween.cancel(tile.gameObject);
				LeanTween.move(tile.gameObject, new Vector3(target.x, target.y, _transform.position.z), _receiveTime).setEase(LeanTweenType.linear).setOnComplete(OnReceived);
		}

		private void OnReceived()
		{
				if(ownerStateMachine.currentState != this)
					return;

				tile.Hide();
				TileGameManager manager = TileGameManager.Instance;

				int score = ConfigContext.Instance.configFiles.scorePoint.GetDestroyScoreByItemType(tile.itemType);
				if(score > 0)
				{
					manager.IncreaseScoreCount(score);
					showScore.Show(GetScoreData(score.ToString()));
				}

				manager.currentItemInScreen--;
				if(manager.activeTiles.Contains(tile))
					manager.activeTiles.Remove(tile);
				tile.inItemReciever = false;
				manager.SentItemToAnimation(tile.itemType);
				manager.IncreaseItemCount(tile.itemType);

				UnspawnMe();
		}

		public override void OnExit()
		{
				tile.inItemReciever = false;
		}
}
