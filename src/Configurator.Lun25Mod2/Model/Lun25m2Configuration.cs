/*
 * Main configuration held as one sequential Pack = 1 class, whose field order is the byte order of
 * the marshaled image, with no padding between fields. Nested structs and arrays are laid out
 * inline, so reordering, inserting or resizing any field shifts the offset of everything after it.
 * Every ByValArray field needs its full SizeConst of elements when the object is marshaled, since
 * a shorter array makes marshaling throw. The count constants at the top supply several of those
 * sizes.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.Lun25Mod2.Model
{
    /// <summary>
    /// LUN-25 mod 2 main configuration, written to flash at 0x08070000 (up to 0x0807E000).
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class Lun25m2Configuration
    {
        /// <summary>
        /// These are compile-time sizes, so changing one resizes the matching arrays and moves
        /// every later field.
        /// </summary>
        public const int GroupsCountConst = 2;
        public const int ZonesCountConst = 22;
        public const int KeyboardZonesCountConst = 2;
        /// <summary>
        /// 54 is 22 + 2 + 30, the sum of ZonesCountConst, KeyboardZonesCountConst and
        /// WirelessZonesCountConst.
        /// </summary>
        public const int DescriptionZoneCountConst = 54;
        public const int WirelessZonesCountConst = 30;
        public const int WirelessSirensCountConst = 16;
        public const int WirelessOutsCountConst = 16;
        public const int OutsCountConst = 2;
        public const int SmsMessageCountConst = 128;

        // panel and groups
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6, ArraySubType = UnmanagedType.U1)]
        public byte[] PanelId;  //номер_объекта
        public uint MasterPassword;
        /// <summary>
        /// Groups, DescriptionGroup and GroupSchedule each have GroupsCountConst = 2 entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GroupsCountConst)]
        public GroupConfiguration[] Groups;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GroupsCountConst)]
        public TextDescriptionGroup[] DescriptionGroup;
        /// <summary>
        /// At two bytes per UTF-16 code unit, the 40 bytes fit at most 20 code units, for example
        /// 20 Cyrillic letters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40, ArraySubType = UnmanagedType.U1)]
        public byte[] panelName;  //имя_панели_UTF-16BE
        public ushort ProtectedKeyInGroupDisabledBits;
        public ushort CommonArmDisableMask;
        public byte enableDisarmingFromPCN;
        public byte scheduleMode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GroupsCountConst)]
        public GroupScheduleTime[] GroupSchedule;

        // wired zones
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = ZonesCountConst)]
        public ZoneConfiguration[] Zones;
        /// <summary>
        /// KeyboardZones uses the same ZoneConfiguration layout as Zones, with two entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = KeyboardZonesCountConst)]
        public ZoneConfiguration[] KeyboardZones;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DescriptionZoneCountConst)]
        public TextDescriptionZone[] DescriptionZone;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
        public uint[] doorBellDisabled;  //маска_зон_дверной_звонок
        public uint ArmReadyBypassZoneMask;
        public uint ArmReadyBypassZoneMaskEx;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U2)]
        public ushort[] ExtendedFireLineLevels_EOL2NC;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U2)]
        public ushort[] ExtendedFireLineLevels_EOL2NO;
        public byte wireZoneProcessingDelay;
        public byte wireZoneProcessingDelay2;

        // fire
        public FireConfiguration FireConfig;
        public byte DetectFire2;

        // TAN bus, keyboards, LED indicators
        public uint EnableTAN;
        public uint EnableTamperTAN;
        public uint EnableLind;
        public uint EnableTamper;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U1)]
        public byte[] LindGroups;
        /// <summary>
        /// PeripheralsType stores TanDevice as type - 2, so LindTM (2) is written as 0 and Lind9M3
        /// (3) as 1.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
        public byte[] TanDevice;
        public byte TroublesSoundLind9MEnabled;
        public ushort KeyboardAlarmButtonEnableMask;
        public ushort KeyboardFireButtonEnableMask;
        public ushort KeyboardSirenDisabled;
        public ushort KeyboardLoudAlarmDisabledMask;
        public ushort KeyboardMedicalButtonEnable;
        public byte GroupEmbeddedLind;
        public ushort quick_arm_disable;
        public uint EnableMiniExtender;

        // radio system
        public byte WirelessZonesRecieverType;  //RecieverType
        /// <summary>
        /// WirelessZones, WLSSensorConf, WirelessZoneRetranslatorId and crowWrlsSensors each have
        /// 30 entries. The byte just before them holds a receiver code, either 0x0 to 0xF from
        /// WirelesRecieverTypeEnum or 16 to 23 from RecieverType.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = WirelessZonesCountConst)]
        public WirelesZone[] WirelessZones;
        /// <summary>
        /// Three 16-bit words give 48 bits, more than the 30 wireless zones.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3, ArraySubType = UnmanagedType.U2)]
        public ushort[] EnableWirelesZones;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = WirelessZonesCountConst, ArraySubType = UnmanagedType.U1)]
        public byte[] WLSSensorConf;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = WirelessZonesCountConst, ArraySubType = UnmanagedType.U1)]
        public byte[] WirelessZoneRetranslatorId;
        /// <summary>
        /// CrowWirelessSensors packs to 5 bytes (1 + 4), so this array takes 30 × 5 = 150 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = WirelessZonesCountConst)]
        public CrowWirelessSensors[] crowWrlsSensors;
        public byte crowWirelessSensorsExtSettingsEnable;
        public uint TestTimeoutWrlsConnect;
        public byte SendInterferenceCode;
        public byte Rielta_user_conf_on;
        public byte Rielta_network;
        public ushort Rielta_key;
        public byte keyfobAlarmButtonEnabled;
        public byte KeychainEnableSiren;
        public byte LunAirOutsEnergySaveModeDisable;
        public byte LunAirDoubleAlarm;
        public uint LunAirSensorTamperEnable;
        public byte LunAirSensorLedsEnable;

        // radio sirens and outputs
        public WirelessSirenConf WirelessSirens;
        /// <summary>
        /// Both siren byte arrays have WirelessSirensCountConst = 16 entries, and the ushort siren
        /// fields below are 16 bits wide, matching that count.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = WirelessSirensCountConst, ArraySubType = UnmanagedType.U1)]
        public byte[] WirelessSirenRetranslatorId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = WirelessSirensCountConst, ArraySubType = UnmanagedType.U1)]
        public byte[] WirelessSirenLedGroup;
        public ushort WirelessSirenArmAck;
        public ushort LunAirSirenTamperEnable;
        public ushort LunAirSirenLightEnable;
        public byte SirenIndicator;
        /// <summary>
        /// WrlsOuts has 16 entries, and WirelessOutDisabledMask is 16 bits wide, matching that
        /// length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = WirelessOutsCountConst)]
        public WirelessOutConfig[] WrlsOuts;
        public ushort WirelessOutDisabledMask;
        public ushort WirelessOutArmAckDisabled;

        // wired outputs and sirens
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = OutsCountConst)]
        public OutConfiguration[] Outs;
        /// <summary>
        /// OutsText, PmOnDelayTout and PmOnTout follow Outs with OutsCountConst = 2 entries each.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = OutsCountConst)]
        public TextSms[] OutsText;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = OutsCountConst, ArraySubType = UnmanagedType.U2)]
        public ushort[] PmOnDelayTout;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = OutsCountConst, ArraySubType = UnmanagedType.U2)]
        public ushort[] PmOnTout;
        public ushort PmSirenArmAck;
        public SirenTimeouts SirenTimeouts;
        public byte BellControlDisable;
        public byte BuzzerOn;

        // monitoring station (PCN) and channels
        public byte WorkMode;  //Device.WorkMode
        public byte PcnType;
        /// <summary>
        /// Five bytes of ChannelTypesEnum codes: 0 and 1 for the SIM cards, 2 for LAN/Wi-Fi and 4
        /// for no channel, while 3 has no name.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5, ArraySubType = UnmanagedType.U1)]
        public byte[] ChannelPrior;
        /// <summary>
        /// Sims, GsmSockets and SendTestWhenSessionStarted each have two entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SimConfiguration[] Sims;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public SocketsIPConfig[] GsmSockets;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U1)]
        public byte[] SendTestWhenSessionStarted;
        public ushort InactSimTestTout;
        public ushort MainSimBackTout;
        public byte AltTestingModeEnable;
        public byte ChanIterationRule;
        public byte disableMainSimReturn;
        public byte locked_voice_disable;
        public byte keepConnection;
        public byte DisableSurGardTime;
        public byte enableJamming;
        public byte enableJammingSiren;
        public byte alarms_filter_disable;
        public byte alarms_amount;
        /// <summary>
        /// Wifi.Enable takes a LanWifiWorkMode code: 0 for off, 1 for Wi-Fi and 2 for LAN.
        /// </summary>
        public WifiConfiguration Wifi;
        /// <summary>
        /// PrimDns and SecDns are four bytes each, the size of one IPv4 address.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] PrimDns;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U1)]
        public byte[] SecDns;

        // remote update and configuration
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public GprsUpdate[] GprsUpdates;
        public FtpSettings Ftp;
        public byte EnableRemoteConfig;
        public byte Rs232ConfigWithoutPass;
        public byte appconfig_par;

        // SMS
        public SmsConfiguration SmsConfig;
        public byte SmsExtendedHeaderEnable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = SmsMessageCountConst)]
        public TextSmsMessage[] SmsMessage;

        // users
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public TextDescriptionUser[] DescriptionUser;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8, ArraySubType = UnmanagedType.U1)]
        public byte[] secretIButtonKey;

        // time
        public byte SntpDisable;
        /// <summary>
        /// SntpServer is 32 chars marshaled as one byte each, and a shorter array makes marshaling
        /// throw.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]
        public char[] SntpServer;
        public ushort SntpPort;
        public byte TimeSyncEnable;
        /// <summary>
        /// As a signed byte, the correction spans -128 to 127.
        /// </summary>
        public sbyte TimeSyncCorrection;
        public byte DstEnable;
        /// <summary>
        /// DstStart and DstEnd are inline TimeDst records, so the size of TimeDst sets the offset
        /// of every field after them.
        /// </summary>
        public TimeDst DstStart;
        public TimeDst DstEnd;

        // audio and power
        public byte audioCodecOn;
        public byte audioTest;
        public byte audioVol;
        public byte audioCntTest;
        public byte audioEntryNumOn;
        public byte BatteryChargeDelay;
        public byte batteryType;
        public byte TamperDisable;
        public byte DisableArmWithTroubleConfirmation;
        public byte Res00;
        public byte Res01;
    }
}
