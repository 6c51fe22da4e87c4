using System.Security.Cryptography;
using System.Text;

public static class Md5Tool
{
	/// <summary>
	/// MD5 of the UTF-8 text as 32 lower-case hex digits (the form the server compares).
	/// </summary>
	public static string CalculateMD5Hash(string input)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("x2"));
		}
		return sb.ToString();
	}
}
