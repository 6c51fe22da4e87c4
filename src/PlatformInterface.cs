/// <summary>
/// A channel's platform SDK (IOSPlatform, TencentPlatform): account, share, rating, notifications
/// and purchases.
/// </summary>
public interface PlatformInterface
{
	void Login();

	void LogOut();

	void Share();

	void GetOpenID();

	void RateMe();

	void ScheduledNotification(int time, string message);

	void CancelAllNotifications();

	void PurchaseItem(string productId);
}
