using System;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Перечень настроек для канала связи
    /// </summary>
    [Flags]
    public enum NetworkEnum : byte
    {
        /// <summary>
        /// Разрешение использования GSM
        /// </summary>
        Enable = 1 << 0,
        /// <summary>
        /// Разрешение использования GSM в роуминге
        /// </summary>
        Roaming = 1 << 1,
        /// <summary>
        /// Разрешение использования CSD
        /// </summary>
        CSD = 1 << 2,
        /// <summary>
        /// Работа с DTMF командами
        /// </summary>
        AutoDtmf = 1 << 3,
        /// <summary>
        /// Работа с DTMF командами
        /// </summary>
        ModemDtmf = 1 << 4,
        /// <summary>
        /// Звуковой тон на 2 секунды
        /// </summary>
        ToneDuration200 = (1 << 0) | (1 << 4),
        /// <summary>
        /// Звуковой тон на 4 секунды
        /// </summary>
        ToneDuration400 = (1 << 1) | (1 << 4)
    }
}
