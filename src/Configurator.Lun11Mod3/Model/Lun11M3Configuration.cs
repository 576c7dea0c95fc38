/*
 * Holds the whole panel configuration as one packed image that is marshalled field by field, in
 * declaration order and with no padding, so the order and size of each field fix its byte offset.
 * Counts come either from literal SizeConst values or from the constants at the top, and nested
 * records such as groups, zones, outs, sockets, camera channels and SMS texts are laid out inline
 * as arrays of fixed-size structs. Inserting, removing, reordering or resizing any field shifts
 * every field after it.
 */
using System;
using System.Runtime.InteropServices;
using NorbeRex.Lun11Mod5.Model.Enums;

namespace NorbeRex.Lun11Mod3.Model
{
    /// <summary>
    /// Структура конфигурации LUN-11 мод.3, соответствующая блоку флеш-памяти с адреса 0x0805C000 (не более 0x3000 байт)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Lun11M3Configuration
    {
        /// <summary>
        /// Sizes ChannelTout and ChannelPrior, one entry per channel.
        /// </summary>
        public const int IpChannelCountConst = 5;
        /// <summary>
        /// Counts the ArmReadyBypassZoneMask words: 8 × 32 = 256 zone bits.
        /// </summary>
        public const int MaxZonesCnt = 8;
        /// <summary>
        /// Number of Dozor camera records in DozorConf.
        /// </summary>
        public const int MaxDozorCount = 4;
        public const int MaxDozorZonesCount = 4;
        /// <summary>
        /// Length of SendTestWhenSessionStarted.
        /// </summary>
        public const int PkButtonTestLineNumbersCountConst = 2;
        /// <summary>
        /// Length of CrowVideoConfiguration.
        /// </summary>
        public const int CrowVideoChannelsCountConst = 16;
        /// <summary>
        /// Length of Mrv8Configurations.
        /// </summary>
        public const int Mrv8ConfigCountConst = 8;
        /// <summary>
        /// Length of QuickZoneDisable.
        /// </summary>
        public const int SpecialFunsSettingsCountConst = 16;
        public const byte DvDisableEnableConst = 0xFF;
        /// <summary>
        /// Length of GrifZoneSettings; at four bytes per record this occupies 768 bytes.
        /// </summary>
        public const int GrifZonesCountConst = 192;
        /// <summary>
        /// Number of inline GSM socket records.
        /// </summary>
        public const int GsmSocketsCountConst = 2;
        public const int SocketsPcnCountConst = 2;
        public const int PhoneNumberCountConst = 5;
        /// <summary>
        /// Number of text records in ZoneSms.
        /// </summary>
        public const int ZoneSmsCountConst = 192;
        /// <summary>
        /// Wired out count; PmOnDelayTout and PmOnTout each hold OutsCountConst +
        /// OutsSoftCountConst = 28 + 8 = 36 entries.
        /// </summary>
        public const int OutsCountConst = 28;
        public const int OutsSoftCountConst = 8;
        /// <summary>
        /// Number of text records in OutsText.
        /// </summary>
        public const int NamesConfCountConst = 36;

        /// <summary> Идентификатор проекта </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.U1)]
        public byte[] PanelId;
        /// <summary> Настройки SIM карт </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SimConfiguration[] Sims;
        /// <summary> Мастер пароль </summary>
        public UInt32 MasterPassword;
        /// <summary> Группы </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public GroupConfiguration[] Groups;
        /// <summary> Настройки пожара </summary>
        public FireConfiguration FireConfig;
        /// <summary>
        /// Single-byte fire options placed right after FireConfig; each one moves all later offsets
        /// by a byte.
        /// </summary>
        public byte DetectFire2;
        public byte TwoSensorsInWireFire;
        /// <summary> Зоны </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 144)]
        public ZoneConfiguration[] Zones;
        /// <summary> Беспроводные зоны </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
        public WirelesZones[] WirelessZones;
        /// <summary> Маски беспроводных зон </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U2)]
        public UInt16[] EnableWirelesZones;
        /// <summary> Тип приемника беспроводных зон </summary>
        public Byte WirelessZonesRecieverType;
        /// <summary> Таймауты отсутствия принятия с каналов </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = IpChannelCountConst, ArraySubType = UnmanagedType.U4)]
        public UInt32[] ChannelTout;
        /// <summary> Приоритеты каналов </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = IpChannelCountConst, ArraySubType = UnmanagedType.U1)]
        public byte[] ChannelPrior;
        /// <summary> Включить/выключить ЦПН (MON) </summary>
        public UInt32 EnableMON;
        /// <summary> Включить/выключить TAN </summary>
        public UInt32 EnableTAN;
        /// <summary> Расширители </summary>
        public UInt16 EnableExtender;
        /// <summary> Типы расширителей (по 2 бита) </summary>
        public UInt32 ExtendersType;
        /// <summary> Контроль АКБ расширителей </summary>
        public UInt16 ExtenderAKBControlEnable;
        /// <summary> Адресные датчики </summary>
        public UInt32 EnableAddressSensors;
        /// <summary> Клавиатуры </summary>
        public UInt16 EnableKeyboard;
        /// <summary> Маски групп для клавиатур </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U2)]
        public UInt16[] KeyboardGroupMask;
        /// <summary>
        /// Like EnableKeyboard, these are 16-bit values, giving 16 bit positions each.
        /// </summary>
        public UInt16 KeyboardAlarmButtonEnableMask;
        public UInt16 KeyboardFireButtonEnableMask;
        public UInt16 KeyboardLoudAlarmDisabledMask;
        public UInt16 KeyboardSirenDisabled;
        public UInt16 KeyboardMedicalButtonEnable;
        public UInt16 keyboards_alarms_memory_disable;
        public UInt16 quick_arm_disable;
        /// <summary> Подключение LIND </summary>
        public UInt32 EnableLind;
        /// <summary>
        /// Single-byte LIND options placed between EnableLind and the 24-byte LindGroups array.
        /// </summary>
        public byte EnableLind120;
        public byte TroublesSoundLind9MEnabled;
        /// <summary> LIND </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24, ArraySubType = UnmanagedType.U1)]
        public byte[] LindGroups;
        /// <summary> Таймауты сирены </summary>
        public SirenTimeouts SirenTimeouts;
        /// <summary>
        /// Siren options follow SirenTimeouts directly: two single bytes, then two 16-bit values.
        /// </summary>
        public byte BellControlEnable;
        public byte ZoneNextAlarmDelay;
        public UInt16 SirenArmAck;
        public UInt16 SirenKeyFobAck;
        /// <summary> Выходы </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = OutsCountConst)]
        public OutConfiguration[] Outs;
        /// <summary>
        /// One 16-bit delay per wired and soft out: 36 entries, 72 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = OutsCountConst + OutsSoftCountConst, ArraySubType = UnmanagedType.U2)]
        public UInt16[] PmOnDelayTout;
        /// <summary>
        /// Same 36-entry, 72-byte shape as PmOnDelayTout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = OutsCountConst + OutsSoftCountConst, ArraySubType = UnmanagedType.U2)]
        public UInt16[] PmOnTout;
        public UInt32 OutsAsSirenKeyFobAck;
        public UInt32 PmSirenArmAck;
        /// <summary> МРВ-8 </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = Mrv8ConfigCountConst)]
        public OutConfiguration[] Mrv8Configurations;
        /// <summary>
        /// Two single-byte options placed after the eight MRV-8 records.
        /// </summary>
        public byte KeychAckPM_MRV8;
        public byte MRV8SirenArmAck;
        /// <summary> Настройки обновления GPRS для каждой сим </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public GprsUpdate[] GprsUpdates;
        /// <summary> Ftp </summary>
        public FtpSettings Ftp;
        /// <summary> LanCom </summary>
        public LanComConfiguration Lancom;
        /// <summary> Wi-Fi </summary>
        public WifiConfiguration WifiConfig;
        /// <summary>
        /// Nested record laid out inline right after the Wi-Fi block; its size adds to every later
        /// offset.
        /// </summary>
        public VideoSocketConfiguration WiFiVideoSocket;
        /// <summary> Тампер </summary>
        public UInt32 EnableTamper;
        /// <summary> Тампер TAN </summary>
        public UInt32 EnableTamperTAN;
        /// <summary> Разрешить удаленный конфигуратор </summary>
        public byte EnableRemoteConfig;
        /// <summary>
        /// Single-byte options following EnableRemoteConfig.
        /// </summary>
        public byte EnableRemoteConfigUSB;
        public byte ConfiguratorCapatibility;
        /// <summary> Маски зон без датчиков, не проверяемых при постановке </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxZonesCnt, ArraySubType = UnmanagedType.U4)]
        public UInt32[] ArmReadyBypassZoneMask;
        /// <summary> Таймаут теста беспроводного приемника </summary>
        public UInt32 TestTimeoutWrlsConnect;
        /// <summary> Отправка ID зоны при помехах</summary>
        public byte SendInterferenceCode;
        /// <summary>
        /// A 16-bit key between two single bytes, four bytes in all.
        /// </summary>
        public byte Rielta_network;
        public UInt16 Rielta_key;
        public byte Rielta_user_conf_on;
        /// <summary>
        /// One byte per wireless zone slot: 48 entries, matching WirelessZones.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48, ArraySubType = UnmanagedType.U1)]
        public byte[] WLSSensorConfig;
        /// <summary>
        /// Also 48 entries, the same count as the wireless zone slots.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48, ArraySubType = UnmanagedType.U1)]
        public byte[] WirelessZoneRetranslatorId;
        /// <summary>
        /// 48 sensor records of five bytes each, a type byte plus a 32-bit settings word, 240 bytes
        /// in all.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
        public CrowWirelessSensors[] crowWrlsSensors;
        /// <summary>
        /// Single-byte sensor options placed after the sensor records.
        /// </summary>
        public byte crowWirelessSensorsExtSettingsEnable;
        public byte keyfobAlarmButtonEnabled;
        public byte LunAirDoubleAlarm;
        public byte LunAirOutsEnergySaveModeDisable;
        public byte LunAirSensorLedsEnable;
        /// <summary>
        /// Three 16-bit words make 48 bits, the same count as the wireless zone slots.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U2)]
        public UInt16[] LunAirSensorTamperEnable;
        /// <summary> Ритм </summary>
        public byte ritm_enable;
        /// <summary>
        /// Raw byte arrays of fixed length rather than text, so no terminator byte is reserved.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] ritmID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public byte[] ritmPass;
        /// <summary> ПЦН </summary>
        public UInt16 InactSimTestTout;
        /// <summary>
        /// A 16-bit timeout and three single-byte options stored ahead of the socket records.
        /// </summary>
        public UInt16 MainSimBackTout;
        public byte AltTestingModeEnable;
        public byte ChanIterationRule;
        public byte MainSimAutoreturnReturn;
        /// <summary> Сокеты ПЦН со смещения 0x159E (его проверяет загрузка конфигурации) </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GsmSocketsCountConst)]
        public Lun11M3SocketsIPConfig[] GsmSockets;
        /// <summary>
        /// One socket record for LAN, laid out inline after the GSM socket records.
        /// </summary>
        public Lun11M3SocketsIPConfig LanSockets;
        /// <summary> ПЦН (продолжение) </summary>
        public byte WebPcnModeEnable;
        public byte locked_voice_disable;
        public byte keepConnection;
        /// <summary>
        /// Two bytes, sized by PkButtonTestLineNumbersCountConst.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = PkButtonTestLineNumbersCountConst, ArraySubType = UnmanagedType.U1)]
        public byte[] SendTestWhenSessionStarted;
        /// <summary> Беспроводные сирены </summary>
        public WirelessSirenConf WirelessSirens;
        /// <summary>
        /// 16 bytes each; the 16-bit values that follow likewise give 16 bit positions.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public byte[] WirelessSirenRetranslatorId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
        public byte[] WirelessSirenLedGroup;
        public UInt16 WirelessSirenArmAck;
        public UInt16 LunAirSirenTamperEnable;
        public UInt16 LunAirSirenLightEnable;
        /// <summary> Беспроводные выходы </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public WirelessOutConfig[] WrlsOuts;
        /// <summary>
        /// 16-bit values, the same width as the 16 wireless out records above.
        /// </summary>
        public UInt16 WirelessOutDisabledMask;
        public UInt16 WirelessOutArmAckDisabled;
        /// <summary> Дозор </summary>
        public byte DozorEnable;
        /// <summary>
        /// Dozor switches following DozorEnable, one byte each.
        /// </summary>
        public byte SendImageOnAlarmButton;
        public byte EnableRemotePhoto;
        /// <summary>
        /// MaxDozorCount camera records, marshalled inline one after another.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxDozorCount)]
        public Lun11MDozorConfig[] DozorConf;
        /// <summary>
        /// Sixteen inline camera channel records, each a state byte, event settings and a 32-bit
        /// settings word.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = CrowVideoChannelsCountConst)]
        public Lun11MCrowVideoModel[] CrowVideoConfiguration;
        /// <summary> ТК-17 </summary>
        public Tk17Configuration Tk17Configuration;
        /// <summary> Расширенные рубежи пожарных шлейфов </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U2)]
        public UInt16[] ExtendedFireLineLevels_EOL2NC;
        /// <summary>
        /// Same shape as the EOL2NC array above: four 16-bit levels.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U2)]
        public UInt16[] ExtendedFireLineLevels_EOL2NO;
        /// <summary> Быстрое отключение зон </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = SpecialFunsSettingsCountConst, ArraySubType = UnmanagedType.U1)]
        public byte[] QuickZoneDisable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GrifZonesCountConst)]
        public GrifZonesSettings[] GrifZoneSettings;
        /// <summary>
        /// Six 32-bit words make 192 bits, the same count as GrifZonesCountConst and
        /// ZoneSmsCountConst.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.U4)]
        public UInt32[] doorBellDisabled;
        /// <summary> SMS </summary>
        public SmsConfiguration SmsConfig;
        /// <summary>
        /// One text record for each of the ZoneSmsCountConst (192) entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = ZoneSmsCountConst)]
        public TextSms[] ZoneSms;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = NamesConfCountConst)]
        public TextSms[] OutsText;
        /// <summary> Группы: автопостановка, расписание </summary>
        public UInt16 ProtectedKeyInGroupDisabledBits;
        /// <summary>
        /// 16-bit values; the arrays below hold 16 entries, the same count as Groups.
        /// </summary>
        public UInt16 DisarmGroupMask;
        public UInt16 CommonArmDisableMask;
        public UInt16 autoArmGroupMask;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U2)]
        public UInt16[] autoArmDelay;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U2)]
        public UInt16[] autoArmAlarmTout;
        public UInt16 scheduleMode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public GroupScheduleTime[] GroupSchedule;
        /// <summary> Дополнительно </summary>
        public byte DisableJammingSiren;
        /// <summary>
        /// Single-byte switches; alarms_amount is the only 16-bit field in this run.
        /// </summary>
        public byte GSMJammingDetEnable;
        public byte alarms_filter_disable;
        public UInt16 alarms_amount;
        public byte SntpDisable;
        public byte TimeSyncEnable;
        /// <summary>
        /// Signed, so the correction ranges from -128 to 127.
        /// </summary>
        public sbyte TimeSyncCorrection;
        /// <summary>
        /// With the default Ansi character set each char marshals as one byte, making this a
        /// 32-byte field with no reserved terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] SntpServer;
        public UInt16 SntpPort;
        /// <summary>
        /// DST switch followed by the start and end records, both laid out inline.
        /// </summary>
        public byte DstEnable;
        public TimeDst DstStart;
        public TimeDst DstEnd;
        /// <summary>
        /// Single-byte wired-zone, charging and battery options.
        /// </summary>
        public byte wireZoneProcessingDelay;
        public byte wireZoneProcessingDelay2;
        public byte chargeBoost;
        public byte batteryType;
        public byte AKBControlEnable;
        public byte DisableArmWithTroubleConfirmation;
        /// <summary>
        /// Five trailing single bytes; removing them would shrink the marshalled block by five
        /// bytes.
        /// </summary>
        public byte Res00;
        public byte Res01;
        public byte Res02;
        public byte Res03;
        public byte Res04;
    }
}
