/// <summary>
/// The local notification service of a device (GameConfigData.notify).
/// </summary>
public abstract class NotifyBase
{
}
