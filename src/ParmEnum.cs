namespace MessageID
{
	/// <summary>
	/// Parameter names of server requests; used through ToString().
	/// </summary>
	public enum ParmEnum
	{
		energy_time,
	}
}
