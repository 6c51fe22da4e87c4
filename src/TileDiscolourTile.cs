using UnityEngine;

public class TileDiscolourTile : TileNormal
{
	private TileElementEnum nextTileElmentType;

	private int lastMove;

	public TileDiscolourTile(Tile tile)
		: base(tile)
	{
	}

	/// <summary>
	/// Picks an element other than the current one. For example, tileElementCount 5 gives bound 6
	/// (values 1 to 5), and a count below 3 falls back to bound 7. The loop needs at least two
	/// candidates.
	/// </summary>
	private TileElementEnum RandomNextElementType()
	{
		int maxCount = 7;
		int count = ConditionConfig.Instance.tileElementCount + 1;
		count = ((count >= 4) ? ((maxCount <= count) ? maxCount : count) : maxCount);
		int element = Random.Range(1, count);
		while (element == (int)_tile.tileElementType)
		{
			element = Random.Range(1, count);
		}
		return (TileElementEnum)element;
	}

	/// <summary>
	/// Swaps the current and next elements, so the tile alternates between two colours after each
	/// finished move. It then checks whether the new colour forms a match. It runs once a move; a
	/// handler left behind by a tile that is no longer this one (pooled, set up again, or unloaded)
	/// drops itself.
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
		TileElementEnum tileElementEnum = _tile.tileElementType;
		_tile.tileElementType = nextTileElmentType;
		_tile.SetEditorNormalTileItemType(_tile.tileElementType);
		nextTileElmentType = tileElementEnum;
		CheckMatchAfterDiscolour();
	}

	public override void Update()
	{
		nextTileElmentType = RandomNextElementType();
		// The move handler is detached in GoDestroyState.
		TileGameManager.Instance.OnMoveFinishedEvent -= OnMoveFinished;
		TileGameManager.Instance.OnMoveFinishedEvent += OnMoveFinished;
	}

	public override void GoDestroyState(object data)
	{
		if (stateMachine.currentState != destroyState)
		{
			TileGameManager.Instance.OnMoveFinishedEvent -= OnMoveFinished;
			stateMachine.GoToState(destroyState, data);
		}
	}

	private void CheckMatchAfterDiscolour()
	{
		TileContainerBase currentContainer = _tile.GetCurrentContainer();
		TileMatchResult tileMatchResult = TileGameManager.Instance.tileMatch.MatchMove(currentContainer);
		if (tileMatchResult.matchType != 0)
		{
			Debug.Log("Matched: " + tileMatchResult.matchType + " after discolour!");
			TileGameManager.Instance.tileMerge.MergeMatch(tileMatchResult);
		}
		else
		{
			Debug.Log("No Match after discolour!");
		}
	}
}
