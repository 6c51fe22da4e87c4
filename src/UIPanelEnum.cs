using UnityEngine;

/// <summary>
/// One member per panel class, named after the class; None (0) is what an unset field reads as.
/// </summary>
public enum UIPanelEnum
{
	None					= 0,
	LoginPanel				= 1,
	MapPanel				= 2,
	MenuPanel				= 3,
	LevelInfoPanel			= 4,
	ShopPanel				= 5,
	SureBuyPanel			= 6,
	SureUsePanel			= 7,
	BuyAreaPanel			= 8,
	BackpackPanel			= 9,
	ClearancePanel			= 10,
	DailyLandingPanel		= 11,
	FailureReasonPanel		= 12,
	LoseTipsPanel			= 13,
	WinTipsPanel			= 14,
	TipsforBuyCoinPanel		= 15,
	UpdateVersionPanel		= 16,
}
