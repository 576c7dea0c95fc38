namespace NorbeRex.Granat2.Model
{
    using System;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Общие настройки «Графита»
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct CommonConfiguration
    {
        /// <summary>
        /// Настройки светозвукового оповещения
        /// </summary>
        public SirenConfiguration SirenConfig;
        /// <summary>
        /// Разрешение / запрещение снятия с охраны при помощи команд ПЦН
        /// </summary>
        public UInt32 enableDisarmingFromPCN;
        /// <summary>
        /// Автовключение/отключение кнопки тревоги брелка
        /// </summary>
        public UInt32 keyfobAlarmButtonEnabled;
        /// <summary>
        /// Корректировка текущего времени (поправочный коэффициент в секундах)<br />
        /// -128 ~ +127 секунд
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public SByte TimeSyncCorrection;
        /// <summary>
        /// Включен ли режим включения основной сирены при постановке на охрану
        /// </summary>
        public Byte main_siren_arm_ack;
        /// <summary>
        /// Включен ли режим включения основной сирены при постановке на охрану с помощью брелка
        /// </summary>
        public Byte main_siren_keychain_arm_ack;
        /// <summary>
        /// Разрешение кнопки тревоги внешней клавиатуры
        /// </summary>
        public Byte KeyboardAlarmButtonEnable;
        /// <summary>
        /// Разрешение кнопки пожар внешней клавиатуры
        /// </summary>
        public Byte KeyboardFireButtonEnable;
        /// <summary>
        /// Разрешение кнопки экстренной медицинской помощи внешней клавиатуры
        /// </summary>
        public Byte KeyboardMedicalButtonEnable;
        /// <summary>
        /// Разрешение тампера металлического корпуса
        /// </summary>
        public Byte TamperEnabled;
        /// <summary>
        /// Разрешение звукового сопровождения событий
        /// </summary>
        public Byte buzzerOn;
        /// <summary>
        /// Имя NTP сервера
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=32, ArraySubType=UnmanagedType.U1)]
        public char[] SntpServer;
        /// <summary>
        /// Порт NTP сервера
        /// </summary>
        public UInt16 SntpPort;
        /// <summary>
        /// Очередь событий
        /// </summary>
        public Byte alarmsFilterEnable;
        /// <summary>
        /// Амплитуда очереди событий (максимальное количество событий в очереди)
        /// </summary>
        public UInt16 alarmsAmount;
        /// <summary>
        /// Время быстрого постановки на охрану
        /// </summary>
        public Byte quickArmEnable;
        /// <summary>
        /// Мастер-пароль для снятия в случае постановки на охрану прибором
        /// </summary>
        public UInt32 masterPassword;
        /// <summary>
        /// Возможность конфигурирования «Графита» через USB-порт по паролю, установленному ранее<br/>
        /// 0 - проверять пароль<br/>
        /// 1 - игнорировать пароль и проверку пароля 
        /// </summary>
        public Byte USBConfigWithoutPass;
        /// <summary>
        /// ИП адрес FTP-сервера для обновления сертификатов безопасности
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
        public string FtpIp;

        /// <summary>
        /// Порт FTP-сервера для обновления сертификатов безопасности
        /// </summary>
        public UInt16 FtpPort;
        /// <summary>
        /// Включен ли удаленное конфигурирование прибора
        /// </summary>
        public Byte EnableRemoteConfig;

        /// <summary>
        /// Разрешена ли синхронизация времени с эталонным источником времени (NTP-сервер и сеть GSM)
        /// </summary>
        public Byte TimeSyncEnable;
        /// <summary>
        /// Источник времени (NTP-сервер и сеть GSM)
        /// </summary>
        public Byte timesync;
        /// <summary>
        /// Разрешённые группы для внешнего регистра управления
        /// </summary>
        public UInt32 extLedGroupsMask;
        /// <summary>
        /// Запрет индикации снятого состояния
        /// </summary>
        public Byte extLedPowerOffDisable;

        /// <summary>
        /// Сезонное летнее/зимнее время
        /// </summary>
        public Byte DstEnable;
        /// <summary>
        /// Сезонное летнее/зимнее время: время перехода на летнее время<br />
        ///   tm_min - минуты<br />
        ///   tm_hour - часы<br />
        ///   tm_wday - день недели [0; 6]<br />
        ///   tm_counter - вспомогательный счётчик для совместимости с ц2000
        /// </summary>
        public TimeDst DstStart;
        /// <summary>
        /// Сезонное летнее/зимнее время: время перехода на зимнее время<br />
        ///   tm_min - минуты<br />
        ///   tm_hour - часы<br />
        ///   tm_wday - день недели [0; 6]<br />
        ///   tm_counter - недели [0; 4] | (недели [0; 4] << 4) - для совместимости с Ц2000
        /// </summary>
        /// <remarks>tm_counter = 1, если month даёт определение окончание недели; в противном случает 0</remarks>
        public TimeDst DstEnd;
        /// <summary>
        /// Передавать состояния шлейфов выносной клавиатуры (0 - Передавать сообщения 572 и 373)
        /// </summary>
        public Byte SendOutsSensors;
       
        public UInt32 mainSirenGroup;
        /// <summary>
        /// Подтверждать постановку на охрану при неисправностях
        /// </summary>
        public Byte ArmWithTroubleConfirmation;
        public Byte WirelessDeviceLinkTimeout;

        /// <summary>
        /// Резерв
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=121, ArraySubType=UnmanagedType.U1)]
        public Byte[] reserv;
    }
}
