/// <summary>
/// The player's answer to the rate dialog; NONE when the dialog gives none of the three.
/// </summary>
public enum RateMeResultEnum
{
	NONE						= 0,
	RATED						= 1,
	REMIND						= 2,
	DECLINED					= 3,
}
