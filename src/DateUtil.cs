using System;

public static class DateUtil
{
	private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Seconds since 1970-01-01 UTC, with the fraction.
	/// </summary>
	public static double GetTimeStamp()
	{
		return (DateTime.UtcNow - epoch).TotalSeconds;
	}

	/// <summary>
	/// "mm:ss", e.g. 185 gives "03:05".
	/// </summary>
	public static string FormatTime(int seconds)
	{
		return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}
}
