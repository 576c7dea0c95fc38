/*
 * 15 packed bytes: type byte, three ushort levels inline, Treshold and DebounceValue ushorts, then
 * a four-byte ReturnToNormaDebounce.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Line
    {
        public byte Type;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U2)]
        public ushort[] Level;

        public ushort Treshold;

        public ushort DebounceValue;

        public uint ReturnToNormaDebounce;
    }
}
