/*
 * Packed wireless siren settings: an inline array of 16 32-bit identifiers, then two 16-bit masks,
 * with no padding.
 */
using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Беспроводные сирены
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct WirelessSirenConf
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public uint[] wid;
        public ushort enabledMask;
        public ushort armAckEnabled;
    }
}
