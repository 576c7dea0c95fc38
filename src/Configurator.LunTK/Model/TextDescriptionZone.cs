/*
 * Holds one zone description as a raw fixed-size byte buffer, in the byte-packed layout shared by
 * the other model structs.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.LunTK.Model
{
    /// <summary>
    /// Описание зоны (20 символов BigEndianUnicode)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct TextDescriptionZone
    {
        /// <summary>
        /// 40 bytes hold 20 UTF-16 big-endian code units. AdditionalViewModel reads them with
        /// GetDescription and writes them with SetDescription.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] txt;
    }
}
