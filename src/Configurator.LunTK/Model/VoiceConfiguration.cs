using System;
using System.Runtime.InteropServices;

namespace NorbeRex.LunTK.Model
{
    /// <summary>
    /// Структура point name настроек канала связи с СПИ - Соединение ТЧ
    /// предназначена для хранения настроек канала передачи событий
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct VoiceConfiguration
    {
        /// <summary>
        /// Номер первого ПЦН или входящего абонента
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] 
        public string FirstPCNOrlan;
        /// <summary>
        /// Номер второго ПЦН (при наличии)
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] 
        public string SecondPCNOrlan;
        /// <summary>
        /// Номер входящего абонента для выполнения запросов
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] 
        public string FirstQueryOrlan;
        /// <summary>
        /// Номер второго входящего абонента для выполнения запросов
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] 
        public string SecondQueryOrlan;
        /// <summary>
        /// Значение периода (в минутах) проведения теста соединения ТЧ
        /// </summary>
        public uint TestTimeout;
        /// <summary>
        /// Значение периода ожидания подтверждения (в секундах) при передаче событий
        /// </summary>
        public byte AckTimeout;
        /// <summary>
        /// Количество попыток передачи событий доступными каналами связи
        /// </summary>
        public byte AttemptCount;
        /// <summary>
        /// Параметры настроек соединения ТЧ (приоритет передачи тревог, период проверки, наличия DTMF)
        /// </summary>
        public byte WorkSettings;
    }
}
