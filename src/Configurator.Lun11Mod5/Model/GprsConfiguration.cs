using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun11Mod5.Model
{
    /// <summary>
    /// Конфигурация GPRS канала связи
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GprsConfiguration
    {
        public ApnSettings Apn;
        public uint TestTimeout;            //Время_между_тестовыми_сообщениями
        public byte ConfirmationTimeout;    //Таймаут_квитирования
        public byte AttemptCount;           //Количество_попыток
        public byte WorkSettings;           //Настройки_работы (GprsSettings)
    }
}
