using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum UIMessageEnum
{
    OnBackpackGameItem,
    OnButtonEnable,
    OnDailyGiftReceiveSuc,
    OnDayRewardFailed,
    OnGameOver,
    OnItemUsed,
    OnLastInfoUpdated,
    OnOpenLockCloud,
    OnRefreshDestroyerItem,
    OnRefreshGameItem,
    OnUpdateCoinLabel,
    OnUpdateLivesLabel,
    OnUpdateMyPicture,
    OnUpdateTimeToResumeLabel,
    OnUsedGameItem,
    OnUsedGameItemGuide,
    OnUserLogined,
    OnUpdateStarLabel,
}
