using System;

namespace NorbeRex.Lun11.Model
{
    /// <summary>
    /// Перечень настроек GSM
    /// </summary>
    [Flags]
    public enum GSMSettings : byte
    {
        /// <summary>
        /// Вкл
        /// </summary>
        Enable = 0x01,
        /// <summary>
        /// Разрешение использования GSM в роуминге
        /// </summary>
        Roaming = 0x02,
        /// <summary>
        /// Отправлять команду на рестарт модема
        /// </summary>
        SendModemReboot = 0x04,
        /// <summary>
        /// Автоматический возврат основной SIM карты
        /// </summary>
        AutoReturnToMainSim = 0x08
    }
}
