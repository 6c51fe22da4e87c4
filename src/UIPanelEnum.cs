using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum UIPanelEnum
{
    BackpackPanel,
    BuyAreaPanel,
    ClearancePanel,
    DailyLandingPanel,
    FailureReasonPanel,
    LevelInfoPanel,
    LoseTipsPanel,
    MapPanel,
    MenuPanel,
    None,
    ShopPanel,
    SureBuyPanel,
    SureUsePanel,
    TipsforBuyCoinPanel,
    UpdateVersionPanel,
    WinTipsPanel,
}
