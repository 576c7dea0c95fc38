/*
 * Stateless extension helpers for device configuration values: four IP bytes to dotted text, phone
 * text to ulong, dictionary lookups by value or by position, zone numbers split into a group
 * offset and a bit index for groups of 32, 16 and 8, and ASCII text to and from bytes or a packed
 * uint.
 */
#region

using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;

#endregion

namespace NorbeRex.LunTK.Extensions
{
    public static class LunTkExtensions
    {
        /// <summary>
        /// Возвращает строку из массива байт, которая содержит ip-адрес
        /// </summary>
        /// <param name="IP"></param>
        /// <returns></returns>
        public static string GetIPString(this byte[] IP)
        {
            // Null yields an empty string; a non-null array needs at least four bytes.
            if (IP == null)
                return string.Empty;
            string strValue;
            strValue = IP[0] + ".";
            strValue += IP[1] + ".";
            strValue += IP[2] + ".";
            strValue += IP[3];
            // All-zero and all-ones addresses count as unset: the empty string fails TryParse,
            // address stays null and an empty string is returned, while {192,168,1,10} gives
            // 192.168.1.10.
            strValue = strValue == "0.0.0.0" || strValue == "255.255.255.255" ? "" : strValue;
            IPAddress address;
            IPAddress.TryParse(strValue, out address);
            return address == null ? string.Empty : address.ToString();
        }

        /// <summary>
        /// Возвращает номер телефона в строковом формате
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string GetPhoneNumber(this string number)
        {
            return number ?? string.Empty;
        }
        /// <summary>
        /// Возвращает ulong формат телефона из строки
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static ulong SetPhoneNumber(this string number)
        {
            // Accepts digits with an optional leading sign only; null, whitespace or a value
            // outside ulong range makes Parse throw.
            return ulong.Parse(number, NumberStyles.AllowLeadingSign);
        }

        /// <summary>
        /// Возвращает ключ для значения в словаре
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dic"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static T FindKeyByValue<T>(this IDictionary<T, string> dic, string value)
        {
            // Returns the first matching key in enumeration order, or default(T) when no value
            // matches.
            return dic.Where((item) => item.Value == value).
            Select(item => item.Key).FirstOrDefault();
        }

        /// <summary>
        /// Возвращает значение по порядке в словаре
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dic"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string GetValueByIndex<T>(this IDictionary<T, string> dic, int index)
        {
            // An out-of-range index gives an empty string; the index counts positions in the order
            // Values enumerates.
            if (index < 0 || index >= dic.Count)
                return string.Empty;
            var col = new List<string>(dic.Values);
            return col[index];
        }

        public static int zoneOffset32(this int value)
        {
            // Value 37 gives offset 1 and index 5 for groups of 32; the 16 and 8 pairs work the
            // same way with their own divisor.
            return value / 32;
        }
        public static int zoneIndex32(this int value)
        {
            return value % 32;
        }
        public static int zoneOffset16(this int value)
        {
            return value / 16;
        }
        public static int zoneIndex16(this int value)
        {
            return value % 16;
        }
        public static int zoneOffset8(this int value)
        {
            return value / 8;
        }
        public static int zoneIndex8(this int value)
        {
            return value % 8;
        }

        public static uint ToASCIIByteUInt(this string value)
        {
            // ToUInt32 reads the first four bytes in machine byte order, so shorter strings throw;
            // on little-endian hardware "1234" gives 0x34333231.
            return BitConverter.ToUInt32(Encoding.ASCII.GetBytes(value.ToCharArray()), 0);
        }
        public static byte[] ToASCIIByteArray(this string value)
        {
            return Encoding.ASCII.GetBytes(value.ToCharArray());
        }
        public static string ToNumericString(this uint userPassword)
        {
            // Reverses ToASCIIByteUInt for four ASCII characters.
            return new string(Encoding.ASCII.GetChars(BitConverter.GetBytes(userPassword)));
        }
        public static string ToNumericString(this byte[] array)
        {
            return new string(Encoding.ASCII.GetChars(array));
        }
    }
}
