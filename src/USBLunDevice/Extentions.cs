/*
 * Extension helpers that format byte arrays as space-separated hex and set every element of an
 * array to one value.
 */
using System;
using System.Text;

namespace NorbeRex.USBLunDevice
{
    public static class Extentions
    {
        public static string ToHexString(this byte[] arr)
        {
            var sb = new StringBuilder(BitConverter.ToString(arr));
            // BitConverter gives "0A-FF" for {0x0A, 0xFF}, so this yields "0A FF".
            sb.Replace('-', ' ');
            return sb.ToString();
        }

        public static void Fill<T>(this T[] arr, T value)
        {
            for (var i = 0; i < arr.Length; i++)
                arr[i] = value;
        }
    }
}
