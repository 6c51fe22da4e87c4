/// <summary>
/// Empty subclass of NotifyBase that adds or overrides no members.
/// </summary>
public class IOSNotify : NotifyBase
{
}
