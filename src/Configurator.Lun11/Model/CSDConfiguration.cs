using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Конфигурация модуля CSD
    /// </summary>
       [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CSDConfiguration
    {
        /// <summary>
        /// Первый номер для отправки сообщения CSD
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string FirstPCNOrlan;
        /// <summary>
        /// Второй номер для отправки сообщения CSD
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecondPCNOrlan;
        /// <summary>
        /// Первый номер для обратного звонка
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string FirstQueryOrlan;
        /// <summary>
        /// Второй номер для обратного звонка
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string SecondQueryOrlan;
        /// <summary>
        /// Время ожидания обратного звонка
        /// </summary>
        public uint TestTimeout;
        /// <summary>
        /// Время ожидания подтверждения обратного звонка
        /// </summary>
        public byte AckTimeout;
        /// <summary>
        /// Количество попыток обратного звонка
        /// </summary>
        public byte AttemptCount;
        /// <summary>
        /// Настройки модуля
        /// </summary>
        public byte WorkSettings;
    }
}
