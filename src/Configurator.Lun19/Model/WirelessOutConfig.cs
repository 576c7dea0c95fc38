/*
 * Packed 8-byte record: a uint, two bytes, then a ushort, with no padding between them.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.Lun19.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WirelessOutConfig
    {
        public uint wid;

        public byte RetranslatorId;

        public byte type;

        public ushort tout;
    }

}
