using UnityEngine;

public class TileTimeBomb : TileNormal
{
	int count;
	int lastMove;
	tk2dTextMesh countLabel;

	public TileTimeBomb(Tile tile) : base(tile)
	{
	}

	/// <summary>
	/// Runs once after every move; at zero or below the game ends as a loss. A handler left behind
	/// by a tile that is no longer this bomb (pooled, set up again, or unloaded) drops itself.
	/// </summary>
	private void OnMoveFinished(int curMoves)
	{
		if (_tile == null || _tile.currentTile != this || !_tile.gameObject.activeInHierarchy)
		{
			TileGameManager.Instance.OnMoveFinishedEvent -= OnMoveFinished;
			return;
		}
		if (curMoves == lastMove)
		{
			return;
		}
		lastMove = curMoves;
		count--;
		countLabel.text = count.ToString();
		if (count <= 0)
		{
			Debug.Log("Bomb!  GAMEOVER!");
			ConditionManager.Instance.EndGameDirectly(false);
		}
	}

	public override void Update()
	{
		// The tile's durability sets the starting count.
		count = _tile.durability;
		countLabel = _tile.GetComponentInChildren<tk2dTextMesh>();
		countLabel.text = count.ToString();

		TileGameManager.Instance.OnMoveFinishedEvent -= OnMoveFinished;
		TileGameManager.Instance.OnMoveFinishedEvent += OnMoveFinished;
	}

	public override void GoDestroyState(object data)
	{
		if (stateMachine.currentState != destroyState)
		{
			// Unsubscribing only on first entry stops a cleared bomb from counting down further.
			TileGameManager.Instance.OnMoveFinishedEvent -= OnMoveFinished;
			stateMachine.GoToState(destroyState, data);
		}
	}
}
