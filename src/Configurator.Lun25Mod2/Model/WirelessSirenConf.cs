/*
 * Packs sixteen radio siren IDs and sixteen 16-bit group masks, then two 16-bit masks, into 100
 * bytes; both arrays must hold exactly sixteen entries when marshalled.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// Radio sirens
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WirelessSirenConf
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U4)]
        public uint[] wid;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U2)]
        public ushort[] groupMask;   //маска_групп_сирены
        public ushort enabledMask;
        public ushort armAckEnabled;
    }
}
