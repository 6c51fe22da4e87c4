/// <summary>
/// The player record as the login reply sends it; filled field by field in ConnectionManager.
/// </summary>
public class UserData
{
	public string user_id;
	public string nickname;
	public string pid;
	public string uuid;
	public string openid;
	public string area;
	public int score;
	public int money;
	public int energy;
	public int energy_time;
	public string area_lock;
	public string created;
	public string updated;
	public string tools;
	public string packs;
	public bool new_user;
}
