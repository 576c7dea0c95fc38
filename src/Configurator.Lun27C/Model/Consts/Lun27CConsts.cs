namespace NorbeRex.Lun27C.Model.Consts
{
    internal static class Lun27CConsts
    {
        #region Типы проктолов

        public const string TcpProtocol = "TCP";
        public const string UdpProtocol = "UDP";

        #endregion

        #region Для микросхемы выносного индикатора

        /// <summary>
        /// Дребезг для выносного индикатора
        /// Debounce
        /// </summary>
        public const ushort Debounce = 350;

        #endregion

        #region Для адресов для устройства Стрелец-телефон-2

        /// <summary>
        /// Базовый адрес для основного модема.
        /// Base Address
        /// </summary>
        public const int MainBaseAddress = 0x08071000;

        /// <summary>
        /// Базовый адрес для дополнительного модема.
        /// Additional base address.
        /// </summary>
        public const int AdditionalBaseAddress = 0x08079000;

        #endregion

        #region Для резисторов для ШС

        /// <summary>
        /// Значение для обозначения минимального значения отклонения НО
        /// </summary>
        public const int MinNo = 0;

        /// <summary>
        /// Значение для обозначения среднего значения отклонения НО.
        /// </summary>
        public const int MiddleNo = 3700;

        /// <summary>
        /// Значение для обозначения максимального значения отклонения НО
        /// high NO
        /// </summary>
        public const int HighNo = 0xFCB6;

        /// <summary>
        /// Минимальное значение отклонение ЕОЛ
        /// EOL min
        /// </summary>
        public const int MinEolNo = 0;

        /// <summary>
        /// Среднее значение отклонение ЕОЛ
        /// EOL middle
        /// </summary>
        public const int MiddleEolNo = 1800;

        /// <summary>
        /// Максимальное значение отклонение ЕОЛ
        /// EOL high
        /// </summary>
        public const int HighEolNo = 2200;

        /// <summary>
        /// Минимальное значение отклонение ЕОЛ.2НЗ
        /// EOL.2NC min
        /// </summary>
        public const int MinEolNc = 0;

        /// <summary>
        /// Среднее значение отклонение ЕОЛ.2НЗ
        /// EOL.2NC middle
        /// </summary>
        public const int MiddleEolNc = 1800;

        /// <summary>
        /// Максимальное значение отклонение ЕОЛ.2НЗ
        /// EOL.2NC high
        /// </summary>
        public const int HighEolNc = 2200;

        /// <summary>
        /// Минимальное значение отклонение ЕОЛ.НО.НЗ
        /// EOL.NO.NC min
        /// </summary>
        public const int MinEolNoNc = 0;

        /// <summary>
        /// Среднее значение отклонение ЕОЛ.НО.НЗ
        /// EOL.NO.NC middle
        /// </summary>
        public const int MiddleEolNoNc = 1800;

        /// <summary>
        /// Максимальное значение отклонение ЕОЛ.НО.НЗ
        /// EOL.NO.NC high
        /// </summary>
        public const int HighEolNcNo = 2200;

        #endregion

        #region Разное

        /// <summary>
        /// Пустая клавиша
        /// </summary>
        public const uint EmptyKeyValue = 0xFFFFFFFF;

        #endregion
    }
}
