/*
 * Independent, stateless helpers that convert between hex text and bytes, raw bytes and IP or
 * ASCII strings, digit strings and numbers, and bit numbers and word or byte positions, plus
 * dictionary lookups by value or position and a mapping from WPF digit keys to numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Net;

namespace NorbeRex.SharedResources.Extensions
{
	public static class CommonExtension
	{
		public static byte[] FromHexString(this string hexString)
		{
			// An odd-length string drops its last character: "ABC" yields the single byte 0xAB;
			// non-hex pairs make Convert.ToByte throw.
			var bytes = new byte[hexString.Length / 2];
			for (var i = 0; i < bytes.Length; i++)
			{
				bytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
			}

			return bytes;
		}

		public static string GetIpStringNew(this byte[] ip)
		{
			if (ip == null) return string.Empty;
			// Only the first four bytes are read, so the array needs at least four.
			var tmp = ip[0] + "." + ip[1] + "." + ip[2] + "." + ip[3];

			// All-zero and all-ones addresses become empty text, which TryParse rejects, so both
			// return an empty string.
			tmp = (tmp == "0.0.0.0" || tmp == "255.255.255.255") ? "" : tmp;
			IPAddress ipAddress;
			IPAddress.TryParse(tmp, out ipAddress);
			return ipAddress == null ? string.Empty : ipAddress.ToString();
		}

		public static string GetPhoneNumber(this string number)
		{
			return number ?? string.Empty;
		}

		public static ulong SetPhoneNumber(this string number)
		{
			// Only a leading sign is accepted; spaces or separators throw FormatException, and a
			// negative number throws OverflowException for ulong.
			return ulong.Parse(number, NumberStyles.AllowLeadingSign);
		}

		public static T KeyByValue<T>(this IDictionary<T, string> dic, string value)
		{
			// Returns the first match in enumeration order, or default(T) when none matches, which
			// looks the same as a real default key.
			foreach (var pair in dic)
			{
				if (pair.Value == value)
					return pair.Key;
			}
			return default(T);
		}

		public static string GetValueByIndex<T>(this IDictionary<T, string> dic, int index)
		{
			if (index < 0 || index >= dic.Count) return string.Empty;
			// The index follows the order in which dic.Values enumerates, so the result depends on
			// the dictionary type's ordering.
			var lst = new List<string>(dic.Values);
			return lst[index];
		}

		/// <summary>
		/// Returns number of element in WORD array
		/// </summary>
		public static int zoneOffset32(this int value)
		{
			// Bit 37 lies in 32-bit word 37/32 = 1, at position 37%32 = 5 from zoneIndex32;
			// negative input gives truncated, negative results.
			return value / 32;
		}

		/// <summary>
		/// Returns offset in WORD
		/// </summary>
		public static int zoneIndex32(this int value)
		{
			return value % 32;
		}

		/// <summary>
		/// Returns number of element in WORD array
		/// </summary>
		public static int zoneOffset16(this int value)
		{
			return value / 16;
		}

		/// <summary>
		/// Returns offset in WORD
		/// </summary>
		public static int zoneIndex16(this int value)
		{
			return value % 16;
		}

		/// <summary>
		/// Returns number of element in BYTE array
		/// </summary>
		public static int zoneOffset8(this int value)
		{
			return value / 8;
		}

		/// <summary>
		/// Returns offset in BYTE
		/// </summary>
		public static int zoneIndex8(this int value)
		{
			return value % 8;
		}

		public static uint ToASCIIByteUIntNew(this string value)
		{
			var bytes = new byte[4];
			// At most four ASCII bytes are kept and shorter strings are zero-padded: "12" gives 31
			// 32 00 00, read in machine byte order, so 0x3231 on little-endian.
			var source = Encoding.ASCII.GetBytes(value.ToCharArray());
			Array.Copy(source, bytes, Math.Min(source.Length, bytes.Length));
			return BitConverter.ToUInt32(bytes, 0);
		}

		public static byte[] ToASCIIByteArrayNew(this string value)
		{
			return Encoding.ASCII.GetBytes(value.ToCharArray());
		}

		public static string ToNumString(this uint userPassword)
		{
			// Turns the four bytes back into four characters, so unused bytes come out as '\0'
			// characters.
			return new String(Encoding.ASCII.GetChars(BitConverter.GetBytes(userPassword)));
		}

		public static string ToNumString(this byte[] array)
		{
			return new String(Encoding.ASCII.GetChars(array));
		}

		public static int ToNumber(this Key key)
		{
			// Top-row and keypad digit keys map to the same number; any other key yields -1.
			switch (key)
			{
				case Key.D0:
				case Key.NumPad0: return 0;
				case Key.D1:
				case Key.NumPad1: return 1;
				case Key.D2:
				case Key.NumPad2: return 2;
				case Key.D3:
				case Key.NumPad3: return 3;
				case Key.D4:
				case Key.NumPad4: return 4;
				case Key.D5:
				case Key.NumPad5: return 5;
				case Key.D6:
				case Key.NumPad6: return 6;
				case Key.D7:
				case Key.NumPad7: return 7;
				case Key.D8:
				case Key.NumPad8: return 8;
				case Key.D9:
				case Key.NumPad9: return 9;
			}

			return -1;
		}
	}
}
