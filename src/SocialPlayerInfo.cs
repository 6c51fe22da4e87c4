/// <summary>
/// Plain data holder for three player strings: an id, a nickname and a profile picture address.
/// </summary>
public class SocialPlayerInfo
{
	public string id;

	public string nickName;

	public string profilePictureAddress;
}
