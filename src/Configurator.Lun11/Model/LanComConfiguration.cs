using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Настройки модуля LanCom
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LanComConfiguration
    {
        /// <summary> Включен (бит 0) </summary>
        public byte Enable;
        /// <summary> IP адрес </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] IPAddres;
        /// <summary> Шлюз </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] GW;
        /// <summary> Маска подсети </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] SubNetMask;
        /// <summary> IP первого ПЦН </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] PCN1_IP;
        /// <summary> IP второго ПЦН </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] PCN2_IP;
        /// <summary> Первичный DNS </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] PrimDNS;
        /// <summary> Вторичный DNS </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] SecDNS;
        /// <summary> Порт первого ПЦН </summary>
        public ushort PCN1_Port;
        /// <summary> Порт второго ПЦН </summary>
        public ushort PCN2_Port;
        /// <summary> Попыток соединения </summary>
        public byte AttemptConnect;
        /// <summary> Количество циклов попыток </summary>
        public byte CountAttempt;
        /// <summary> Ожидание подтверждения (с) </summary>
        public byte WaitAckAnswer;
        /// <summary> Период теста (с) </summary>
        public uint TestTimeout;
    }
}
