/*
 * Defines a time-bonus tile. Update sets the bonus to 5 and shows "+5" on the child text mesh. On
 * the first transition to destroy, it adds that time to the condition and to the game's time
 * count.
 */
using UnityEngine;

public class TileTimeBonus : TileNormal
{
	int timeToAdd;
	tk2dTextMesh timeLabel;

	public TileTimeBonus(Tile tile) : base(tile)
	{
	}

	public override void Update()
	{
		timeToAdd = 5;
		timeLabel = _tile.GetComponentInChildren<tk2dTextMesh>();
		timeLabel.text = "+" + timeToAdd.ToString();
	}

	public override void GoDestroyState(object data)
	{
		if (stateMachine.currentState != destroyState)
		{
			ConditionManager.Instance.AddTimeInCondition(timeToAdd);
			TileGameManager.Instance.IncreaseCountTime(timeToAdd);
			stateMachine.GoToState(destroyState, data);
		}
	}
}
