/// <summary>
/// Empty subclass of RateMeBase that adds or overrides no members.
/// </summary>
public class RateMeGooglePlay : RateMeBase 
{
}
