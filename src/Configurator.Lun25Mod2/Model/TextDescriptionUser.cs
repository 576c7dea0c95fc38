/*
 * Holds a user name as a fixed 30-byte buffer; marshalling requires exactly 30 bytes, that is 15
 * two-byte UTF-16 code units.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// User name
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TextDescriptionUser
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30, ArraySubType = UnmanagedType.U1)]
        public byte[] txt;   //15_символов_UTF-16BE
    }
}
