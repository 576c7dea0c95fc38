/*
 * Zone line record: a type byte, three level values and three ushort settings, packed to 13 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// Zone line (wiring) settings
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Line
    {
        public byte Type;   //LineType
        /// <summary>
        /// Marshalling needs exactly three elements, or it throws.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U2)]
        public ushort[] Level;
        public ushort Treshold;
        public ushort DebounceValue;
        public ushort ReturnToNormaDebounce;
    }
}
