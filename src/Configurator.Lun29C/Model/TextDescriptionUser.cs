/*
 * Fixed 40-byte user description holding twenty big-endian UTF-16 characters, two bytes each, kept
 * as raw bytes.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun29C.Model
{
    /// <summary>
    /// Описание пользователя ЦП (20 символов BigEndianUnicode)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TextDescriptionUser
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] txt;
    }
}
