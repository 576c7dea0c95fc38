/*
 * Helpers for fixed-size text fields padded with '\0'.
 */
using System;

namespace NorbeRex.SharedResources.Extensions
{
	public static class StringExtensions
	{
		public static string RemoveNullTeminateCharacters(this string value)
		{
			string[] buf = value.Split(new char[] { '\0' });
			// Keeps the text before the first '\0'; with none, the whole string returns.
			return buf[0];
		}

		public static char[] ConvertStringToCharArray(this string value, uint sizeArray)
		{
			var chars = value.ToCharArray();
			var charOut = new char[sizeArray];
			// Copies at most sizeArray characters; longer input is cut, and shorter input leaves
			// '\0' padding.
			for (int i = 0; i < chars.Length && i < sizeArray; i++)
			{
				charOut[i] = chars[i];
			}

			return charOut;
		}
	}
}
