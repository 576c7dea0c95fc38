using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Настройки SIM карты
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SimConfiguration
    {
        /// <summary> Настройки GSM (<see cref="GSMSettings"/>) </summary>
        public byte GSMSettings;
        /// <summary> Канал GPRS </summary>
        public GprsConfiguration GPRS;
        /// <summary> Сокеты (IP/порт/протокол) </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public SocketConfiguration[] Sockets;
        /// <summary> Голосовой канал </summary>
        public VoiceConfiguration Voice;
        /// <summary> Канал CSD </summary>
        public CSDConfiguration CSD;
    }
}
