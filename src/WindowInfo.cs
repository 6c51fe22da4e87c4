using UnityEngine;

/// <summary>
/// What an opener tells a panel: where it came from and what to show. Unset enums read as None.
/// </summary>
public class WindowInfo
{
	public UIPanelEnum parentPanel;
	public UIPanelEnum selfPanel;
	public UIPanelEnum discernPanel;
	public ShopTypeEnum shopTypeEnum;
	public ItemType itemType;
	public CoinName coinType;
	public string id;
	public int score;
	public int stars;
	public bool isNewHighScore;
	public LevelInfoData levelInfoData;
	public WinConditionData winConditionData;
	public CloudLock cloudLock;
}
