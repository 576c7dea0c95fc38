#region Usings

using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11.Model;

#endregion Usings

namespace NorbeRex.Lun11M.Model
{
    /// <summary>
    /// Структура конфигурации LUN-11M: конфигурация LUN-11 и следом поля LUN-11M
    /// (блок флеш-памяти с адреса 0x0803C000, не более 0x3000 байт)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public class Lun11MConfiguration : Lun11Configuration
    {
        /// <summary> Обнаружение пожара двумя извещателями в шлейфе </summary>
        public byte DetectFire2;
        /// <summary> Типы расширителей (по 2 бита на расширитель) </summary>
        public UInt32 ExtendersType;
        /// <summary> Контроль АКБ расширителей (бит на расширитель) </summary>
        public UInt16 ExtenderAKBControlEnable;
        /// <summary> Адресные датчики вместо расширителей (бит на расширитель) </summary>
        public UInt32 EnableAddressSensors;
        /// <summary> Тревожная кнопка клавиатур (бит на клавиатуру) </summary>
        public UInt16 KeyboardAlarmButtonEnableMask;
        /// <summary> Пожарная кнопка клавиатур (бит на клавиатуру) </summary>
        public UInt16 KeyboardFireButtonEnableMask;
        /// <summary> Подтверждение сиреной постановки/снятия брелоком (бит на сирену) </summary>
        public UInt16 SirenKeyFobAck;
        /// <summary> Подтверждение выходом постановки/снятия брелоком (бит на выход) </summary>
        public UInt32 OutsAsSirenKeyFobAck;
        /// <summary> Выходы МРВ-8 </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public OutConfiguration[] Mrv8Configurations;
        /// <summary> Подтверждение выходом МРВ-8 постановки/снятия брелоком (бит на выход) </summary>
        public byte KeychAckPM_MRV8;
        /// <summary> Wi-Fi </summary>
        public Lun11MWifiConfiguration WifiConfig;
        /// <summary> Удаленная конфигурация по USB </summary>
        public byte EnableRemoteConfigUSB;
        /// <summary> Совместимость с конфигуратором </summary>
        public byte ConfiguratorCapatibility;
        /// <summary> Rielta: номер сети </summary>
        public byte Rielta_network;
        /// <summary> Rielta: ключ сети </summary>
        public UInt16 Rielta_key;
        /// <summary> Rielta: пользовательская настройка </summary>
        public byte Rielta_user_conf_on;
        /// <summary> Чувствительность беспроводных датчиков </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48, ArraySubType = UnmanagedType.U1)]
        public byte[] WLSSensorConfig;
        /// <summary> Дозор включен </summary>
        public byte DozorEnable;
        /// <summary> Отправлять снимок по тревожной кнопке </summary>
        public byte SendImageOnAlarmButton;
        /// <summary> Удаленный запрос снимка </summary>
        public byte EnableRemotePhoto;
        /// <summary> Камеры "Дозор" </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Lun11MDozorConfig[] DozorConf;
        /// <summary> Камеры Crow </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public Lun11MCrowVideoModel[] CrowVideoConfiguration;
        /// <summary> Автодозвон ТК-17 </summary>
        public Lun11MTk17Configuration Tk17Configuration;
        /// <summary> Ритм </summary>
        public byte ritm_enable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] ritmID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public byte[] ritmPass;
        /// <summary> Период теста неактивной SIM (с) </summary>
        public UInt32 InactSimTestTout;
        /// <summary> Время возврата на основную SIM (с) </summary>
        public UInt32 MainSimBackTout;
        /// <summary> Альтернативный режим тестирования </summary>
        public byte AltTestingModeEnable;
        /// <summary> Правило перебора каналов (<see cref="Enums.ChannelRuleEnum"/>) </summary>
        public byte ChanIterationRule;
        /// <summary> 0 - автовозврат на основную SIM </summary>
        public byte MainSimAutoreturnReturn;
        /// <summary> Отправлять тест при начале сессии (на SIM) </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
        public byte[] SendTestWhenSessionStarted;
        /// <summary> Расширенные рубежи пожарных шлейфов </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U2)]
        public UInt16[] ExtendedFireLineLevels_EOL2NC;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U2)]
        public UInt16[] ExtendedFireLineLevels_EOL2NO;
        /// <summary> Быстрое отключение зон (бит на зону, 0 - разрешено) </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public byte[] QuickZoneDisable;
        /// <summary> Группы, снимаемые вместе (бит на группу) </summary>
        public UInt16 DisarmGroupMask;
        /// <summary> Группы без общей постановки (бит на группу) </summary>
        public UInt16 CommonArmDisableMask;
        /// <summary> Не включать сирену при подавлении GSM </summary>
        public byte DisableJammingSiren;
        /// <summary> Обнаружение подавления GSM </summary>
        public byte GSMJammingDetEnable;
        /// <summary> Синхронизация времени </summary>
        public byte TimeSyncEnable;
        /// <summary> Коррекция времени (ч) </summary>
        public sbyte TimeSyncCorrection;
        /// <summary> Контроль АКБ </summary>
        public byte AKBControlEnable;
    }
}
