/// <summary>
/// Plain data holder pairing a purchase outcome value with an integer count of reward points.
/// </summary>
public class PurchaseResultData
{
	public PurchaseResultEnum result;

	public int rewardPoints;
}
