using System;
using System.Runtime.InteropServices;

namespace Configurator.Lun19.Model
{
    /// <summary>
    /// Звонки на номера пользователей
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct SmsConfig
    {
        public byte CallToOwnerBits;        // бит на номер: звонить владельцу
        public byte CallOnlyOnAlarmBits;    // бит на номер: звонить только по тревоге
    }
}
