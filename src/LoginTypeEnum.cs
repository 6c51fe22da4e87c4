/// <summary>
/// How the player logged in. Its int is saved in front of the account (e.g. "0:" + uuid).
/// </summary>
public enum LoginTypeEnum
{
	None = 0,
}
