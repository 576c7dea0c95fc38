using System;
using System.Runtime.InteropServices;

namespace NorbeRex.LunTK.Model
{
    /// <summary>
    /// Настройки SIM карты: GSM, канал GPRS с сокетами серверов мониторинга и голосовой канал
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SimConfiguration
    {
        /// <summary>
        /// Настройки GSM (<see cref="NorbeRex.LunTK.Model.Enums.GSMSettings"/>)
        /// </summary>
        public byte GSMSettings;
        /// <summary>
        /// Канал GPRS
        /// </summary>
        public GprsConfiguration GPRS;
        /// <summary>
        /// Сокеты серверов мониторинга (IP, порт, протокол)
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SocketConfiguration[] Sockets;
        /// <summary>
        /// Голосовой канал
        /// </summary>
        public VoiceConfiguration Voice;
    }
}
