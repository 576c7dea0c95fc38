/*
 * Conversion helpers between the device's raw configuration values and what the editor shows: IP
 * bytes to text, phone numbers, dictionary lookups by value or by position, splitting a bit number
 * into register offset and bit index, packing short ASCII strings into integers, and mapping digit
 * keys to numbers. The methods keep no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Input;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun11.Extensions
{
    /// <summary>
    /// Содержит в себе расширения для Lun11
    /// </summary>
    public static class Lun11Extensions
    {
        public static string GetIPString(this byte[] IP)
        {
            if (IP == null) return string.Empty;
            string tmpIP = IP[0].ToString() + "." + IP[1].ToString() + "." + IP[2].ToString() + "." + IP[3].ToString();
            // All-zero and all-ones addresses count as unset: the empty string fails TryParse,
            // IPAdr stays null, and the result is empty.
            tmpIP = (tmpIP == "0.0.0.0" || tmpIP == "255.255.255.255") ? "" : tmpIP;
            IPAddress IPAdr;
            IPAddress.TryParse(tmpIP, out IPAdr);
            return IPAdr == null ? string.Empty : IPAdr.ToString();
        }
        public static string GetPhoneNumber(this string number)
        {
            return number ?? string.Empty;
        }
        public static System.UInt64 SetPhoneNumber(this string number)
        {
            // Only digits and a leading sign are accepted, so spaces or separators throw
            // FormatException and a negative number throws OverflowException.
            return UInt64.Parse(number, System.Globalization.NumberStyles.AllowLeadingSign);
        }
        
        #region IDictionary 
        public static T FindKeyByValue<T>(this IDictionary<T, string> dic, string value)
        {
            // Returns the first matching key, or default(T) when nothing matches; for int keys
            // that default cannot be told apart from a real key 0.
            return (from item in dic
                    where item.Value == value
                    select item.Key).FirstOrDefault();
        }
        public static string GetValueByIndex<T>(this IDictionary<T, string> dic, int index)
        {
            // Position follows the dictionary's enumeration order, and an out-of-range index
            // returns empty instead of throwing.
            if (index < 0 || index >= dic.Count) return string.Empty;
            var values = new List<string>(dic.Values);
            return values[index];
        }
        #endregion

        #region Логика смещений для 32битных регистров
        /// <summary>
        /// Bit 37 lies in 32-bit register 1 at index 5. With 16- and 8-bit registers the same bit
        /// gives 2,5 and 4,5.
        /// </summary>
        public static int zoneOffset32(this int value)
        {
            return (value / 32);
        }
        public static int zoneIndex32(this int value)
        {
            return (value % 32);
        }
        #endregion

        #region Логика смещений для 16битных регистров
        public static int zoneOffset16(this int value)
        {
            return (value / 16);
        }
        public static int zoneIndex16(this int value)
        {
            return (value % 16);
        }
        #endregion

        #region Логика смещений для 8битных регистров
        public static int zoneOffset8(this int value)
        {
            return (value / 8);
        }
        public static int zoneIndex8(this int value)
        {
            return (value % 8);
        }
        #endregion

        #region Логика  смещения для строкового представления байта
        public static uint ToASCIIByteUInt(this string value)
        {
            // Needs at least four ASCII bytes and uses only the first four, in platform byte
            // order: "1234" gives 0x34333231 on little-endian.
            return BitConverter.ToUInt32(Encoding.ASCII.GetBytes(value.ToCharArray()), 0);
        }
        public static byte[] ToASCIIByteArray(this string value)
        {
            return Encoding.ASCII.GetBytes(value.ToCharArray());
        }

        public static string ToNumericString(this uint userPassword)
        {
            // Inverse of ToASCIIByteUInt: each of the four bytes becomes one char, and zero bytes
            // are kept as '\0'.
            return new string(Encoding.ASCII.GetChars(BitConverter.GetBytes(userPassword)));
        }
        public static string ToNumericString(this byte[] array)
        {
            return new string(Encoding.ASCII.GetChars(array));
        }
        #endregion

        public static int ToNumber(this Key key)
        {
            switch (key)
            {
                case Key.NumPad0:
                case Key.D0:
                    return 0;
                case Key.NumPad1:
                case Key.D1:
                    return 1;
                case Key.NumPad2:
                case Key.D2:
                    return 2;
                case Key.NumPad3:
                case Key.D3:
                    return 3;
                case Key.NumPad4:
                case Key.D4:
                    return 4;
                case Key.NumPad5:
                case Key.D5:
                    return 5;
                case Key.NumPad6:
                case Key.D6:
                    return 6;
                case Key.NumPad7:
                case Key.D7:
                    return 7;
                case Key.NumPad8:
                case Key.D8:
                    return 8;
                case Key.NumPad9:
                case Key.D9:
                    return 9;
                default:
                    // Any key other than a top-row or numpad digit yields -1.
                    return -1;
            }
        }

    }
}
