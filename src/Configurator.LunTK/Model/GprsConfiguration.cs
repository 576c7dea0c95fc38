using System;
using System.Runtime.InteropServices;

namespace NorbeRex.LunTK.Model
{
    /// <summary>
    /// Настройки канала GPRS SIM карты
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct GprsConfiguration
    {
        /// <summary>
        /// Точка доступа
        /// </summary>
        public ApnSettings Apn;
        /// <summary>
        /// Период теста соединения GPRS (в секундах)
        /// </summary>
        public uint TestTimeout;
        /// <summary>
        /// Время ожидания подтверждения (в секундах)
        /// </summary>
        public byte ConfirmationTimeout;
        /// <summary>
        /// Количество попыток передачи событий
        /// </summary>
        public byte AttemptCount;
        /// <summary>
        /// Настройки работы (<see cref="NorbeRex.LunTK.Model.Enums.GPRSSettings"/>)
        /// </summary>
        public byte WorkSettings;
    }
}
