/// <summary>
/// Plain data holder with three integers and an area string defaulting to empty, not null.
/// </summary>
public class AreaData
{
	public int startLevel;

	public int endLevel;

	public int needStars;

	public string area = string.Empty;
}
