using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25.Model
{
    /// <summary>
    /// GPRS channel of a SIM card
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GprsConfiguration
    {
        public ApnSettings Apn;
        public uint TestTimeout;   //Время_между_тестовыми_сообщениями
        public byte ConfirmationTimeout;   //Таймаут_квитирования
        public byte AttemptCount;   //Количество_попыток
        public byte WorkSettings;   //GprsSettings
    }
}
