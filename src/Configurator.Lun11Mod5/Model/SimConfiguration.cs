/*
 * Settings for one SIM: a settings byte, then three socket entries and the GPRS, CSD and voice
 * blocks inline; the main configuration holds two.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Настройки SIM карты
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SimConfiguration
    {
        public byte GSMSettings;        //GSMSettings
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public SocketConfiguration[] Sockets;
        public GprsConfiguration GPRS;
        public CsdConfiguration CSD;
        public VoiceConfiguration Voice;
    }
}
