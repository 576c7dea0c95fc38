using System;

namespace NorbeRex.Lun11.Model.Enums
{
    /// <summary>
    /// Настройки пожарной безопасности
    /// </summary>
    [Flags]
    public enum FireSettings : byte
    {
        /// <summary>
        /// Двойное срабатывание
        /// </summary>
        DoubleAlarm = 0x1
    }
}
