using System;

namespace NorbeRex.Lun11.Model.Enums
{
    /// <summary>
    /// Настройки GPRS
    /// </summary>
    [Flags]
    public enum GPRSSettings : byte
    {
        /// <summary>
        /// Включить
        /// </summary>
        Enable = 0x1,
        /// <summary>
        /// Роуминг
        /// </summary>
        Roaming = 0x2,
        /// <summary>
        /// IP статический
        /// </summary>
        DestinationIP = 0x4
    }
}
