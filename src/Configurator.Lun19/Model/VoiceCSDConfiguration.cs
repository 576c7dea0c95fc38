using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Канал Voice/CSD Sim-карты
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct VoiceCSDConfiguration
    {
        public byte WorkMode;       // VoiceCSDWorkMode
        public byte Ack_tout;       // время ожидания подтверждения
        public byte Atempt_count;   // количество попыток
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DialNumber[] uDialNumb;          // номера ПЦН
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DialNumber[] QueryDialNumbers;   // номера запроса
    }
}
