/*
 * Converts between the byte, number and text forms the configuration uses: IP bytes to dotted
 * text, phone text to ulong, four ASCII characters to and from a uint, dictionary lookups by value
 * or by position, zone numbers split by 32, and digit keys to 0–9.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Input;

namespace NorbeRex.Lun23.Extensions
{
    public static class Lun23Extensions
    {
        public static string GetIPString(this byte[] IP)
        {
            if (IP == null) return string.Empty;
            string IpString = IP[0] + "." + IP[1] + "." + IP[2] + "." + IP[3];

            IpString = (IpString == "0.0.0.0" || IpString == "255.255.255.255") ? "" : IpString;

            IPAddress ip;
            IPAddress.TryParse(IpString, out ip);

            return ip == null ? String.Empty: ip.ToString();
        }
        public static string GetPhoneNumber(this string number)
        {
            return number ?? String.Empty;
        }
        public static ulong SetPhoneNumber(this string number)
        {
            // Accepts an optional leading + or -. Whitespace or other characters throw
            // FormatException, and a negative value other than zero throws OverflowException.
            return ulong.Parse(number, NumberStyles.AllowLeadingSign);
        }
        public static T FindKeyByValue<T>(this IDictionary<T, string> dic, string value)
        {
            // Returns the key of the first entry, in enumeration order, whose value is ordinally
            // equal, or default(T) when nothing matches.
            return dic.Where(item => item.Value == value).Select(item => item.Key).FirstOrDefault();
        }
        public static string GetValueByIndex<T>(this IDictionary<T, string> dic, int index)
        {
            // Positions follow the order of dic.Values. An out-of-range index yields an empty
            // string instead of throwing.
            if(index < 0 || index >= dic.Count)
            {
                return string.Empty;
            }
            var values = new List<string>(dic.Values);
            return values[index];
        }
        public static int zoneOffset32(this int value)
        {
            // zoneOffset32 and zoneIndex32 split a number into a 32-wide chunk and a position
            // within it, so 70 gives 2 and 6.
            return value / 32;
        }
        public static int zoneIndex32(this int value)
        {
           return value % 32;
        }
        public static uint ToASCIIByteUInt(this string value)
        {
            // Reads the ASCII bytes of the first four characters in machine byte order, so "1234"
            // round-trips through ToNumericString. Fewer than four characters throw.
            return BitConverter.ToUInt32(Encoding.ASCII.GetBytes(value.ToCharArray()), 0);
        }
        public static Byte[] ToASCIIByteArray(this string value)
        {
            return Encoding.ASCII.GetBytes(value.ToCharArray());
        }
        public static string ToNumericString(this uint userPassword)
        {
            return new string(Encoding.ASCII.GetChars(BitConverter.GetBytes(userPassword)));
        }
        public static string ToNumericString(this byte[] array)
        {
            return new string(Encoding.ASCII.GetChars(array));
        }

        public static int ToNumber(this Key key)
        {
            // Top-row and numeric-pad digit keys map to the same value; any other key gives -1.
            switch (key)
            {
                case Key.D0:
                case Key.NumPad0:
                    return 0;  
                case Key.D1:
                case Key.NumPad1:
                    return 1;
                case Key.D2:
                case Key.NumPad2:
                    return 2;
                case Key.D3:
                case Key.NumPad3:
                    return 3;
                case Key.D4:
                case Key.NumPad4:
                    return 4;
                case Key.D5:
                case Key.NumPad5:
                    return 5;
                case Key.D6:
                case Key.NumPad6:
                    return 6;
                case Key.D7:
                case Key.NumPad7:
                    return 7;
                case Key.D8:
                case Key.NumPad8:
                    return 8;
                case Key.D9:
                case Key.NumPad9:
                    return 9;
            }

            return -1;
        }
        
    }
}
