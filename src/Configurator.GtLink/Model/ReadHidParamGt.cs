/*
 * Packed, sequential record of per-device values whose field order fixes its layout:
 * 1+1+4+4+1+1+2+1+1 = 16 bytes, with no padding.
 */
using System.Runtime.InteropServices;

namespace NorbeRex.GtLink.Model
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ReadHidParamGt
    {
        public byte num;
        public byte dev_type;
        public uint wid_hi;
        public uint wid_lo;
        public byte ver;
        public byte sig;
        public ushort bat;
        public byte status;
        public byte alarms;
    }
}
