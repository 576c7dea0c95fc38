using System;
using System.Runtime.InteropServices;

namespace NorbeRex.LunTK.Model
{
    /// <summary>
    /// Структура point name - настроек sms
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SmsConfiguration
    {
        /// <summary>
        /// Номера телефонов для sms-сообщений
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public DialNumber[] Phone_numbers;
        /// <summary>
        /// Разрешение двусторонних коммуникаций для номеров телефонов из массива Phone_numbers
        /// </summary>
        public byte PhoneEnableBits;
        /// <summary>
        /// Разрешение прихода sms-сообщений о событиях для номеров телефонов из массива Phone_numbers
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.U4)]
        public uint[] FilterSet;
        /// <summary>
        /// Номера телефонов, асктивирующие на приём запросов проверки баланса
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)] 
        public DialNumber[] CheckBalansCmd;
        /// <summary>
        /// Период времени, в течение которого modem не получает sms-сообщения, прежде чем что-то произойдёт
        /// </summary>
        public uint SmsTestTout;
        /// <summary>
        /// Нижний предел баланса телефонного счёта, по которому срабатывают события
        /// </summary>
        public uint lowerLimitBalance;
        /// <summary>
        /// Звонок владельцу при неветственных ситуациях
        /// </summary>
        public byte CallToOwnerBits;
        /// <summary>
        /// Звонок владельцу и приход sms-сообщений только при тревогах
        /// </summary>
        public byte CallOnlyOnAlarmBits;
    }
}
