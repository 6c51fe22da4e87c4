/*
 * Shows one leaderboard row: UpdateComponent keeps the LeaderboardData and writes its rank,
 * nickname and score as text into three labels.
 */
using UnityEngine;

public class LeaderboardComponent : GameBaseComponent 
{
	public TextMeshProController _rankLabel;
	public TextMeshProController _nameLabel;
	public TextMeshProController _scoreLabel;
	
	private LeaderboardData info;
	
	protected override void Awake ()
	{
		base.Awake ();
	}
	
	public void UpdateComponent(LeaderboardData _info)
	{
		info = _info;
		_rankLabel.text = _info.rank.ToString();
		_nameLabel.text = _info.nickname.ToString();
		_scoreLabel.text = _info.score.ToString();
	}
}
