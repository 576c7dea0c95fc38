/*
 * Packed per-group record: an enable byte, two 32-bit zone mask words giving 64 bits, a LIND mask
 * byte, then entry and exit timeouts.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun23.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GroupConfiguration
    {
        public byte enable;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
        public uint[] ZonesMask;

        public byte LindsMask;

        public uint EntryTimeout;

        public uint ExitTimeout;
    }
}
