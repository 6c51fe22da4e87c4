/*
 * Shows the daily login reward calendar. On open it builds one gift component per entry in the
 * connection manager's gift list. Each component is then shown as claimed, claimable or locked by
 * comparing its day with the shared counters Reward_n and Today_n, and a label shows the days left
 * before reset. A successful claim grants the items of the component flagged as today and advances
 * Reward_n. Closing destroys the components, so the next open rebuilds them from the current data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GiftInfoData
{
    /// <summary>
    /// Calendar index of this reward; SetInfo compares it with ConnectionManager.Today_n and
    /// Reward_n to pick each button state.
    /// </summary>
    public int day;
    /// <summary>
    /// Zero means today's reward has not been claimed yet; OnDailyGiftReceiveSuc sets it to 1 after
    /// a claim, which switches SetInfo to its already-claimed branch.
    /// </summary>
    public int login;
    public int status;
    public List<GiftData> giftData = new List<GiftData>();
}
public class DailyLandingPanel : GameBasePanel
{
    public Transform _closeButton;
    public UIGrid _dailyGiftParent;
    public TextMeshProController _dayToCleanLabel;
    public ExceptionTran exceptionTran;

    List<DailyGiftComponent> _dailyGiftComList;//控件 
    List<GiftInfoData> _dailyGiftData;//每日奖励所有信息
    /// <summary>
    /// Returns the list assigned in CreateGiftFromConfig, which is the connection manager's list
    /// itself and not a copy.
    /// </summary>
    public List<GiftInfoData> DailyGiftData
    {
        get
        {
            return _dailyGiftData;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        _dailyGiftComList = new List<DailyGiftComponent>();
        _dailyGiftData = new List<GiftInfoData>();
        // The click handler is attached once in Awake rather than in Open, so reopening the panel
        // does not stack duplicate handlers.
        UIEventListener.Get(_closeButton.gameObject).onClick += CloseHandle;
    }
    public override void Open(WindowInfo info)
    {
        base.Open(info);
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));
        TileGameManager.Instance.openedDailyPanel = true;
        CreateGiftFromConfig();
        int leftDay = 0;
        // Worked values: Today_n 3 gives 5; Today_n 0 gives 8, clamped to 7 below; Today_n 10
        // gives -2, clamped to 0.
        leftDay = 8 - ConnectionManager.Instance.Today_n;
        if (leftDay < 0)
        {
            leftDay = 0;
        }
        if (leftDay > 7)
        {
            leftDay = 7;
        }
        UpdateCleanDay(leftDay);
    }
    /// <summary>
    /// 创建每日礼物
    /// </summary>
    void CreateGiftFromConfig()
    {
        // Components are appended to _dailyGiftComList here, so this relies on Close having
        // cleared the list before the next Open.
        _dailyGiftData = ConnectionManager.Instance.GiftInfoList;
        // The prefab is loaded once, before the loop, and instantiated once per gift entry.
        Transform itemPrefab = GameObjectUtil.LoadGameObject("Component/DailyGiftComponent");
        for (int i = 0; i < _dailyGiftData.Count; i++)
        {
            DailyGiftComponent com = GameObjectUtil.InstantiateObject(itemPrefab).GetComponent<DailyGiftComponent>();
            // The index suffix keeps sibling names distinct, for example DailyGiftComponent-0,
            // DailyGiftComponent-1.
            com.name = "DailyGiftComponent-" + i;
            com.transform.parent = _dailyGiftParent.transform;
            com.transform.localScale = Vector3.one;
            com.transform.localPosition = Vector3.zero;
            //赋值
            com.GreatGiftComponent(_dailyGiftData[i]);
            _dailyGiftComList.Add(com);
        }
        // The grid is laid out once, after all children are parented, instead of once per item.
        _dailyGiftParent.Reposition();
        SetInfo(_dailyGiftComList);
    }
    /// <summary>
    /// 控制数据
    /// </summary>
    void SetInfo(List<DailyGiftComponent> _list)
    {
        foreach (DailyGiftComponent com in _list)
        {
            // First pass: later days are locked and earlier days are shown as claimed. The day
            // equal to Reward_n is left untouched here because the branch below decides it.
            if (com.dailyGiftData.day > ConnectionManager.Instance.Reward_n)
            {
                com.UpdateGiftButton(GetGiftEnum.none);
            }
            else if (com.dailyGiftData.day < ConnectionManager.Instance.Reward_n)
            {
                com.UpdateGiftButton(GetGiftEnum.hasGift);
            }
            // Only the component for the current day triggers the second pass, which re-sets the
            // Reward_n entry and the selection highlight across the whole list.
            if (com.dailyGiftData.day == ConnectionManager.Instance.Today_n)
            {
                // Example with Today_n 3, Reward_n 3, login 0 and no gift taken yet: days 1–2 are
                // claimed, day 3 becomes claimable and selected, and days 4 and later stay locked.
                if (com.dailyGiftData.login == 0)
                {
                    foreach (DailyGiftComponent com_A in _list)
                    {
                        if (com_A.dailyGiftData.day == ConnectionManager.Instance.Reward_n)
                        {
                            // If the shared flag says the gift was already taken this session, the
                            // Reward_n entry stays locked and unselected even though login is
                            // still 0.
                            if (TileGameManager.Instance.hasGettedGift)
                            {
                                com_A.UpdateGiftButton(GetGiftEnum.none);
                                com_A.SelectedDay(false);
                            }
                            else
                            {
                                com_A.UpdateGiftButton(GetGiftEnum.getGift);
                                // isToday marks the one component that OnDailyGiftReceiveSuc will
                                // pay out.
                                com_A.isToday = true;
                                com_A.SelectedDay(true);
                            }

                        }
                        else
                        {
                            com_A.SelectedDay(false);
                        }

                    }

                }
                else
                {
                    foreach (DailyGiftComponent com_B in _list)
                    {
                        // Once today is claimed, Reward_n has already advanced past it, so the
                        // entry at Reward_n - 1 is today's claimed gift and gets the highlight.
                        // The entry at Reward_n is tomorrow's and stays locked.
                        if (com_B.dailyGiftData.day == ConnectionManager.Instance.Reward_n - 1)
                        {
                            com_B.UpdateGiftButton(GetGiftEnum.hasGift);
                            com_B.SelectedDay(true);
                        }
                        else if (com_B.dailyGiftData.day == ConnectionManager.Instance.Reward_n)
                        {
                            com_B.UpdateGiftButton(GetGiftEnum.none);
                            com_B.SelectedDay(false);
                        }
                        else
                        {
                            com_B.SelectedDay(false);
                        }
                    }
                }

            }
        }

    }
    /// <summary>
    /// 更新将在第day_n天清理进度
    /// </summary>
    void UpdateCleanDay(int leftDay)
    {
        _dayToCleanLabel.text = Language.Get<string>("DailyGiftComponent.Label.ResetDay", leftDay.ToString());
    }
    /// <summary>
    /// 每日礼物领取成功
    /// </summary>
    void OnDailyGiftReceiveSuc()
    {
        // Pays out every component flagged isToday. SetInfo flags at most the Reward_n entry.
        foreach (DailyGiftComponent com in _dailyGiftComList)
        {
            if (com.isToday)
            {
                foreach (GiftData giftItems in com.dailyGiftData.giftData)
                {
                    ItemType type = GameManager.Instance().ItemSystem.GetItemTypeByID(giftItems.giftID);
                    // Gold goes to the coin balance. Every other item type is added by its type
                    // and count.
                    if (type == ItemType.Gold)
                    {
                        GameManager.Instance().ItemSystem.AddCoin(giftItems.giftCount);
                    }
                    else
                    {
                        GameManager.Instance().ItemSystem.AddGiftItem(type, giftItems.giftCount);
                    }
                }
                // Recording the claim on the data entry and advancing Reward_n makes the next
                // SetInfo pass take the already-claimed branch.
                com.dailyGiftData.login = 1;
                ConnectionManager.Instance.Reward_n++;
                TileGameManager.Instance.hasDailyGift = true;
                TileGameManager.Instance.hasGettedGift = true;
                com.UpdateGiftButton(GetGiftEnum.hasGift);
            }
        }
        // Set after the loop, so it is raised even when no component was flagged as today.
        ConnectionManager.Instance.isRecivingGift = true;
    }
    /// <summary>
    /// 每日礼物领取失败
    /// </summary>
    public void OnDayRewardFailed()
    {
        // Shows the needs-network message through the panel's exception animation.
        exceptionTran.setExceptionLabel(Language.Get("MapPanel.Label.NeedNetwork"));
        PlayException(exceptionTran.transform);
    }
    /// <summary>
    /// 清除掉所有的组件
    /// </summary>
    void ClearDailyLoading(List<DailyGiftComponent> _com)
    {
        for (int viewIndex = 0; viewIndex < _com.Count; viewIndex++)
        {
            // Destroys each component's GameObject, then empties the list so CreateGiftFromConfig
            // starts from zero on the next open.
            DestroyObject(_com[viewIndex].gameObject);
        }
        _com.Clear();
    }
    void CloseHandle(GameObject go)
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
        // The daily panel is hidden first, then the map is shown with this panel recorded as its
        // parent.
        PanelController.HidePanel(UIPanelEnum.DailyLandingPanel);
        WindowInfo info = new WindowInfo();
        info.parentPanel = UIPanelEnum.DailyLandingPanel;
        PanelController.DisplayPanel(UIPanelEnum.MapPanel, info);

    }

    public override void Close()
    {
        // Components must be destroyed before base.Close so a reopen does not duplicate them.
        ClearDailyLoading(_dailyGiftComList);
        base.Close();
    }
}
