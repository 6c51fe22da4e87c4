/// <summary>
/// The store a rating goes to (GameConfigData.rateMe, built from the config's "rate"); the rate
/// dialog itself is RateMeManager's.
/// </summary>
public abstract class RateMeBase
{
}
