/*
 * Holds one SMS event text as a fixed 40-byte buffer; marshalling requires exactly 40 bytes, that
 * is 20 two-byte UTF-16 code units.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// SMS event text
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TextSmsMessage
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] txt;   //20_символов_UTF-16BE
    }
}
