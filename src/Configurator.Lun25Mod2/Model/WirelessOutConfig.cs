/*
 * Packs one radio output into 53 bytes with no padding; group_mask starts at offset 6 and the
 * 40-byte name, 20 UTF-16 code units, at offset 13.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Radio output
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WirelessOutConfig
    {
        public uint wid;
        public byte RetranslatorId;
        public byte type;
        public ushort group_mask;
        public byte zone;
        public ushort OnDelayTout;
        public ushort OnTout;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] txt;   //имя_беспроводного_выхода_UTF-16BE
    }
}
