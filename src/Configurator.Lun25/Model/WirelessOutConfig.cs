/*
 * Lays out one radio output: a 32-bit id, a RetranslatorId byte, a type byte, a 16-bit group mask,
 * a zone byte, two 16-bit timeouts and a 32-byte name. It packs to 45 bytes with no alignment
 * gaps.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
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
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string txt;   //имя_беспроводного_выхода
    }
}
