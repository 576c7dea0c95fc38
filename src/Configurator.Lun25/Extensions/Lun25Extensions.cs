/*
 * Helpers for the configuration model: reverse and positional lookup in string-valued
 * dictionaries, splitting a flat number into a 32- or 16-wide block and a position inside it, and
 * packing four ASCII characters into a uint and back. The helpers are independent and share no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NorbeRex.Lun25.Extensions
{
    public static class Lun25Extensions
    {
        /// <summary>
        /// Возвращает ключ для значения в словаре
        /// </summary>
        public static T FindKeyByValue<T>(this IDictionary<T, string> dic, string value)
        {
            // Takes the first matching entry in the dictionary's enumeration order, and returns
            // default(T) when nothing matches, for example 0 for int keys.
            return dic.Where((item) => item.Value == value).
            Select(item => item.Key).FirstOrDefault();
        }

        /// <summary>
        /// Возвращает значение по порядке в словаре
        /// </summary>
        public static string GetValueByIndex<T>(this IDictionary<T, string> dic, int index)
        {
            // An out-of-range index gives an empty string instead of an exception, and the
            // position follows the order in which Values enumerates.
            if (index < 0 || index >= dic.Count)
                return string.Empty;
            var col = new List<string>(dic.Values);
            return col[index];
        }

        public static int zoneOffset32(this int value)
        {
            // For example, 37 gives block 1, and zoneIndex32 gives position 5 inside it.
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
    
        public static uint ToASCIIByteUInt(this string value)
        {
            // Needs at least four bytes, because BitConverter throws on fewer. Characters after
            // the fourth are ignored, and the machine's byte order decides which character lands
            // in the low byte.
            return BitConverter.ToUInt32(Encoding.ASCII.GetBytes(value.ToCharArray()), 0);
        }
        public static string ToNumericString(this uint userPassword)
        {
            return new string(Encoding.ASCII.GetChars(BitConverter.GetBytes(userPassword)));
        }
    }
}
