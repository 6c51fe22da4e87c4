using System;
using System.Collections.Generic;

public static class ConvertTool
{
	/// <summary>
	/// Reads back a request saved by ConvertDicToStringNoT: "key=value&key=value", each part escaped.
	/// </summary>
	public static Dictionary<string, string> ConvertStringToDic(string str)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		if (string.IsNullOrEmpty(str))
		{
			return dic;
		}
		foreach (string pair in str.Split('&'))
		{
			int index = pair.IndexOf('=');
			if (index < 0)
			{
				continue;
			}
			dic[Uri.UnescapeDataString(pair.Substring(0, index))] = Uri.UnescapeDataString(pair.Substring(index + 1));
		}
		return dic;
	}

	/// <summary>
	/// Saves a request's parameters for a later replay, without the time stamp "t" (the replay adds
	/// a fresh one). Keys and values are escaped, so values holding ',' '_' '&' '=' come back whole.
	/// </summary>
	public static string ConvertDicToStringNoT(Dictionary<string, string> dic)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> kvp in dic)
		{
			if (kvp.Key == "t")
			{
				continue;
			}
			pairs.Add(Uri.EscapeDataString(kvp.Key) + "=" + Uri.EscapeDataString(kvp.Value));
		}
		return string.Join("&", pairs.ToArray());
	}
}
