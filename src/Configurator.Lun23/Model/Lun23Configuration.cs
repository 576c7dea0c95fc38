using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun23.Model.Consts;

namespace NorbeRex.Lun23.Model
{
    /// <summary>
    /// Структура конфигурации LUN-23 соответствующая EEPROM (основной блок, адрес 0x0000)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class Lun23Configuration
    {
        /// <summary> Идентификатор проекта </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun23Consts.MaxPanelLength, ArraySubType = UnmanagedType.U1)]
        public byte[] PanelId;
        /// <summary> Настройки SIM карт </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SimConfiguration[] Sims;
        /// <summary> Мастер пароль </summary>
        public UInt32 MasterPassword;
        /// <summary> Группы </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun23Consts.MaxGroups)]
        public GroupConfiguration[] Groups;
        /// <summary> Настройки пожара </summary>
        public FireConfiguration FireConfig;
        /// <summary> Зоны </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun23Consts.MaxZones)]
        public ZoneConfiguration[] Zones;
        /// <summary> Названия зон </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public ZoneName[] zone_name;
        /// <summary> Приоритеты каналов </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U1)]
        public byte[] ChannelPrior;
        /// <summary> Включить/выключить ЦПН TAN </summary>
        public UInt32 EnableTAN;
        /// <summary> Подключение LIND </summary>
        public UInt32 EnableLind;
        /// <summary> LIND </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun23Consts.MaxLinds, ArraySubType = UnmanagedType.U1)]
        public byte[] LindGroups;
        /// <summary> Тип устройств шины TAN </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
        public byte[] TanDevice;
        /// <summary> Таймауты постановки/снятия (для каждой сирены) </summary>
        public SirenTimeouts SirenTimeouts;
        /// <summary> Выходы </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Lun23Consts.MaxOuts)]
        public OutConfiguration[] Outs;
        /// <summary> Настройки обновления GPRS для каждой сим </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public GprsUpdate[] GprsUpdates;
        /// <summary> Ftp </summary>
        public FtpSettings Ftp;
        /// <summary> Тампер TAN </summary>
        public UInt16 EnableTamperTAN;
        /// <summary> Разрешить длинные и короткие запросы/ответы от удаленного конфигуратора </summary>
        public byte EnableRemoteConfig;
        /// <summary> Битовая маска для зон без датчиков, которые не проверяются при постановке </summary>
        public UInt32 ArmReadyBypassZoneMask;
        /// <summary> Мини-расширители на шине </summary>
        public UInt32 EnableMiniExtender;
        public byte appconfig_par;
        /// <summary> Снятие с охраны с ПЦН </summary>
        public byte enableDisarmingFromPCN;
        /// <summary> Синхронизация времени </summary>
        public byte TimeSyncEnable;
        /// <summary> Коррекция времени (ч) </summary>
        public sbyte TimeSyncCorrection;
        /// <summary> Альтернативный режим тестирования </summary>
        public byte AltTestingModeEnable;
        /// <summary> Период теста неактивной SIM (с) </summary>
        public UInt16 InactSimTestTout;
        /// <summary> Время возврата на основную SIM (с) </summary>
        public UInt16 MainSimBackTout;
        /// <summary> Правило перебора каналов (<see cref="Enums.ChannelRuleEnum"/>) </summary>
        public byte ChanIterationRule;
        public byte DetectFire2;
        /// <summary> Сирена при подавлении GSM </summary>
        public byte enableJammingSiren;
        /// <summary> Обнаружение подавления GSM </summary>
        public byte enableJamming;
        /// <summary> Запрет возврата на основную SIM </summary>
        public byte disableMainSimReturn;
        /// <summary> Конфигурирование по RS-232 без пароля </summary>
        public byte Rs232ConfigWithoutPass;
        /// <summary> Расширенные рубежи пожарных шлейфов </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U2)]
        public UInt16[] ExtendedFireLineLevels_EOL2NC;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U2)]
        public UInt16[] ExtendedFireLineLevels_EOL2NO;
        public byte DisableSurGardTime;
        /// <summary> SNTP </summary>
        public byte SntpDisable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
        public char[] SntpServer;
        public UInt16 SntpPort;
        /// <summary> Тампер от нескольких шлейфов </summary>
        public byte tamperEnable;
        /// <summary> Режим работы ПЦН (<see cref="Enums.PcnWorkMode"/>) </summary>
        public byte WorkMode;
        public byte PCN_Type;
        public byte keepConnection;
        public byte locked_voice_disable;
        /// <summary> SMS </summary>
        public SmsConfiguration SmsConfig;
        /// <summary> Доменные имена ПЦН для каждой SIM </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SocketsIPConfig[] GsmSockets;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
        public byte[] SendTestWhenSessionStarted;
        public byte TroublesSoundLind9MEnabled;
        public byte Res00;
        public byte Res01;
    }
}
