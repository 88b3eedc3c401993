// Stands in for BestHTTP's string extensions: the MD5 hash of a string.
using System;
using System.Security.Cryptography;
using System.Text;

namespace BestHTTP.Extensions
{
	public static class Extensions
	{
		public static string CalculateMD5Hash(this string input)
		{
			return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));
		}
	}
}
