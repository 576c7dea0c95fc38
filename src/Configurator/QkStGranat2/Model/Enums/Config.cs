/*
 * Numeric codes for the configurator's model: wireless sensor, device and receiver type codes, bit
 * flags for socket, network and GPRS settings, and plain codes for zones, outputs, equipment,
 * weeks, channels and work modes. Several enums fix a byte or ushort underlying type and explicit
 * values, so the numbers themselves are what gets stored and compared. Some sets overlap: sensor
 * codes repeat device type codes, and ZoneType and WirelessZoneType agree only from 0 to 7.
 */
namespace Configurator.QkStGranat2.Model.Enums
{
    /// <summary>
    /// Six of the seven codes equal a WirelessDeviceTypeEnum value; for example, Smoke 0x0607
    /// matches GtSmoke and TiltPlus 0x0902 matches GtMC_plus, while Tilt 0x0802 has no match there.
    /// </summary>
    public enum WirelessSensorTypeEnum : ushort
    {
        Magnet     = 0x0202,
        Pir        = 0x0302,
        PirCombi   = 0x0502,
        Smoke      = 0x0607,
        Flood      = 0x0702,
        Tilt       = 0x0802,
        TiltPlus   = 0x0902,
    };

    /// <summary>
    /// Only bit 0 is named; the other bits of the byte have no member.
    /// </summary>
    [System.Flags]
    public enum SocketEnum : byte
    {
        Enable = 1
    };

    public enum WeekEnum
    {
        /// <summary>
        /// Values run from 0 to 4, with Last at 4, so the numbers depend on member order.
        /// </summary>
        First = 0,
        Second,
        Third,
        Fourth,
        Last
    };

    [System.Flags]
    public enum NetworkEnum : byte
    {
        Enable = 1,
        Roaming = 2,
        CSD = 4,
        AutoDtmf = 8,
        ModemDtmf = 16,         // отключенный параметр
        /// <summary>
        /// 17 is ModemDtmf plus the Enable bit and 18 is ModemDtmf plus Roaming, so HasFlag tests
        /// on these two also match those combinations.
        /// </summary>
        ToneDuration200 = 17,   // отключенный параметр
        ToneDuration400 = 18    // отключенный параметр
    };

    /// <summary>
    /// Three single bits; for example, a byte of 0x05 has Enable and DestinationIP set.
    /// </summary>
    [System.Flags]
    public enum GPRSSettings : byte
    {
        Enable =        0x01,
        Roaming =       0x02,
        DestinationIP = 0x04
    };

    public enum EquipmentEnum
    {
        e_wire_in = 0,
        e_wire_out,
        e_wireless_in,
        e_wireless_out,
        /// <summary>
        /// Value 4 is skipped, and the following members count on from 5, so e_wireless_rtr is 10.
        /// </summary>
        e_wireless_siren = 5,
        e_fire_wire_in,
        e_fire_wireless_in,
        e_wireless_keyfob,
        e_wireless_keyboard,
        e_wireless_rtr,
        /// <summary>
        /// 255 lies outside the 0 to 10 run of the other codes.
        /// </summary>
        e_undefined = 255 
    };

    public enum WirelessDeviceTypeEnum
    {
        GtKeypad    = 0x2,
        GtRPT       = 0x102,
        GtMC        = 0x202,
        GtPIR       = 0x302,
        GtKeyControl= 0x402,
        GtPGB       = 0x502,
        GtSmoke     = 0x607,
        GtFlood     = 0x702,
        GtMC_plus   = 0x902,
        /// <summary>
        /// The relay, siren and keypad codes have a zero high byte, unlike the other members.
        /// </summary>
        GtRelay     = 0x3,
        GtSiren     = 0x5,
        GtAlarmButton   = 0xA02,
        GtButton        = 0xB02,
        GtDoorkey       = 0xC02,
        Unused          = 0xFFFF
    };

    public enum WirelesRecieverTypeEnum
    {
        Unused = 0,
        ViSonic = 1,
        Ajax = 2,
        Astra = 3,
        Rielta = 4,
        Roiscok = 5,
        R433ViSonic = 6,
        Crow = 7,
        Р433МJablotron = 8,
        AstraRIM = 9,
        Ajax_MRR101 = 10,
        Rielta_RK = 11,
        Rielta_RK_Axsem = 12,
        AstraRimNew = 13,
        ProtectionAndSecurity = 14,
        LunAir = 15
    };


    /// <summary>
    /// Despite the Flags attribute, values 0 to 13 are sequential codes that fit in four bits;
    /// Silent is the 16 bit on its own, and the codes from 32 on set the 32 bit, so DelayedOrAlarm
    /// 33 is 32 plus 1.
    /// </summary>
    [System.Flags]
    public enum ZoneType : byte
    {
        Alarm24         = 0,        // [00] 24- hour burglary alarm
        Alarm           = 1,        // [01] Alarm
        Delayed         = 2,        // [02] Delayed
        ThroughPassage  = 3,        // [03] Through passage
        StayAtHome      = 4,        // [04] Stay at home
        Fire            = 5,        // [05] Fire
        Repeater        = 6,        // [06] Repeater
        WirelessKeyboard= 7,        // [07] Wireless keyboard
        Pow             = 8,        // [08] 24- hour power zone
        Siren           = 9,        // [09] Loop of internal sirens
        Tamper          = 10,       // [10] Cover
        GeneralAlarm    = 11,       // [11] General alarm
        ArmingEdge      = 12,       // [12] Arming from edge
        Unused          = 13,       // [13] Disenabled
        Silent          = 16,
        RadioKeyFob     = 32,       // [32] KeyFob
        DelayedOrAlarm  = 33,       // [33] Delayed or interior
        ArmingImpulse   = 34,       // [34] Arming from impulse
        ArmingTroughPassage = 35,   // [35] Through passage arming
        RC60            = 96,       // [96] Burglary alarm
        RepeaterSH      = 255       //[255] Repeater RS485 Shell
    };

    public enum WirelessZoneType : byte
    {
        alarm24 = 0,        // [00] 24- hour burglary alarm
        alarm = 1,        // [01] Alarm
        delayed = 2,        // [02] Delayed
        throughPassage = 3,        // [03] Through passage
        stayAtHome = 4,        // [04] Stay at home
        fire = 5,        // [05] Fire
        wirelessRetranslator = 6,        // [06] Repeater
        wirelessKeyboard = 7,        // [07] Wireless keyboard
        /// <summary>
        /// From here the numbering departs from ZoneType, where 8 is Pow, ArmingEdge is 12 and
        /// Unused is 13, so casting between the two enums keeps names only for 0 to 7.
        /// </summary>
        general = 8,        // [08] 24- hour burglary alarm
        armingEdge = 9,        // [09] Arming from edge
        unused = 10,       // [10] Disenabled
        delayedAlarm = 11,       // [11] 
        armingPulse = 12,       // [12] Arming from impulse
        throughPassageAlarm = 13        // [13] Through passage arming
    };


    public enum PcnWorkMode
    {
        none = 0,
        Phoenix = 1,
        WebPcn = 2,
        TcpSurGard = 3,
        Sms = 4,
        SiaDc09 = 5
    };

    /// <summary>
    /// Values are implicit, from 0 for Unused to 19 for Schedule, so inserting or reordering
    /// members changes the stored byte.
    /// </summary>
    public enum OutType : byte
    {
        Unused,
        ArmingReady,
        ArmedGroup,
        ArmedAtHome,
        ArmedNotAtHome,
        Disarmed,
        Fire,
        Trouble,
        PcnControl,
        LedGroup,
        LedArmedGroup,
        RemoteLedDelay,
        RemoteLedDelayAlarm,
        ZoneRepeat,
        ZoneRepeatBlink,
        AlarmGroup,
        AlarmGroupBlink,
        Siren,
        UnderDures,
        Schedule
    };

    public enum ChannelTypesEnum
    {
        Sim1 = 0,
        Sim2,
        Wifi,
        Dummy,
        /// <summary>
        /// Unknown has the same value, 3, as Dummy, so the two cannot be told apart at run time and
        /// cannot both be switch cases.
        /// </summary>
        Unknown = Dummy
    };

    public enum LanWifiWorkMode
    {
        WorkModeOff = 0,
        WorkModeWifi = 0x1,
    };
}
