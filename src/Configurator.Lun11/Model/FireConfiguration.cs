using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Настройки пожарной подсистемы
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FireConfiguration
    {
        /// <summary> Флаги (<see cref="NorbeRex.Lun11.Model.Enums.FireSettings"/>) </summary>
        public byte FireSettings;
        /// <summary> Время сброса питания датчиков (с) </summary>
        public byte ResetTimeout;
        /// <summary> Время ожидания (с) </summary>
        public byte WaitTimeout;
        /// <summary> Время ожидания повторного срабатывания (с) </summary>
        public byte WaitForSecondAlarmTimeout;
    }
}
