using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface PlatformInterface
{
    void PurchaseItem(string productId);
    // the following are public on BOTH implementers (IOSPlatform, TencentPlatform) and are likely interface members,
    // but src never calls them through PlatformInterface:
    void Login();
    void LogOut();
    void Share();
    void GetOpenID();
    void RateMe();
    void ScheduledNotification(int time, string message);
    void CancelAllNotifications();
}
