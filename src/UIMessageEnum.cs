using UnityEngine;

/// <summary>
/// Each name is also the name of the method that receives the message in the UI.
/// </summary>
public enum UIMessageEnum
{
	OnLastInfoUpdated,
	OnUserLogined,
	OnDailyGiftReceiveSuc,
	OnDayRewardFailed,
	OnUpdateCoinLabel,
	OnUpdateLivesLabel,
	OnUpdateTimeToResumeLabel,
	OnUpdateStarLabel,
	OnUpdateMyPicture,
	OnOpenLockCloud,
	OnButtonEnable,
	OnBackpackGameItem,
	OnRefreshGameItem,
	OnRefreshDestroyerItem,
	OnUsedGameItem,
	OnUsedGameItemGuide,
	OnItemUsed,
	OnGameOver,
	OnEnemyAttack,
}
