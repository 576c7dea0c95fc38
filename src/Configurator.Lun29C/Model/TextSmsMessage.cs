/*
 * Fixed 40-byte SMS text holding twenty big-endian UTF-16 characters as raw bytes, two per
 * character.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    /// <summary>
    /// Текст SMS (20 символов BigEndianUnicode)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TextSmsMessage
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] txt;
    }
}
