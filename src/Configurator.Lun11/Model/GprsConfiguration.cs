using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Настройки канала GPRS SIM карты
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GprsConfiguration
    {
        /// <summary> Точка доступа </summary>
        public ApnSettings Apn;
        /// <summary> Период теста (с) </summary>
        public uint TestTimeout;
        /// <summary> Время ожидания подтверждения (с) </summary>
        public byte ConfirmationTimeout;
        /// <summary> Количество попыток </summary>
        public byte AttemptCount;
        /// <summary> Настройки работы (<see cref="NorbeRex.Lun11.Model.Enums.GPRSSettings"/>) </summary>
        public byte WorkSettings;
    }
}
