/// <summary>
/// Empty Android shell; all behaviour comes from NotifyBase.
/// </summary>
public class AndroidNotify : NotifyBase
{
}
