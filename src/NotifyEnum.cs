/// <summary>
/// Stored as an int in the game config files ("notify"); 0 means no notifications.
/// </summary>
public enum NotifyEnum
{
	None					= 0,
	IOS						= 1,
	Android					= 2,
}
