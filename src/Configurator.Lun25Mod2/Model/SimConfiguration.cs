/*
 * Lays out one SIM card's settings with no padding: a settings byte, exactly three socket records,
 * then the GPRS and voice blocks; marshalling requires Sockets to hold three entries.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// SIM card settings
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SimConfiguration
    {
        public byte GSMSettings;   //GSMSettings
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public SocketConfiguration[] Sockets;
        public GprsConfiguration GPRS;
        public VoiceConfiguration Voice;
    }
}
