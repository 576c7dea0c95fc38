namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;
    using NorbeRex.Granat2.ViewModel;

    /// <summary>
    /// Настройки СМС
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct SmsConfiguration
    {
        /// <summary>
        /// Пять номеров телефонов (отчет на телефон). Максимальная длина поля для номера телефона в сообщении SMS - 24 символа
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public DialNumber[] Phone_numbers;

        /// <summary>
        /// Отсылка сообщений в ПЦН
        /// Маска поразрядна побитно
        /// </summary>
        public byte PhoneEnableBits;

        /// <summary>
        /// Фильтр событий для каждого номера телефона
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.U4)]
        public UInt32[] FilterSet;

        /// <summary>
        /// Команда проверки баланса
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public DialNumber[] CheckBalansCmd;

        /// <summary>
        /// Звонить только владельцу при утере пароля
        /// Маска поразрядна побитно
        /// </summary>
        public Byte CallToOwnerBits;
        /// <summary>
        /// Звонить только на тревожные телефоны
        /// Маска поразрядна побитно
        /// </summary>
        public Byte CallOnlyOnAlarmBits;
        public Byte SmsExtendedHeaderEnable;
    }
}
