/*
 * Byte zone-type codes marked [Flags], so a combined value such as Silent | Delayed, which is
 * 0x12, is valid and formats as its set flags. Several aliases share values with the base names.
 */
using System;

namespace NorbeRex.Lun25Mod2.Model.Enums
{
    /// <summary>
    /// Zone type: low nibble is the type, 0x10 silent, 0x20 key fob (values as in LUN-11 mod 5)
    /// </summary>
    [Flags]
    public enum ZoneType : byte
    {
        /// <summary>
        /// Alarm24 is 0, so HasFlag(Alarm24) is true for every value; test it with equality.
        /// </summary>
        Alarm24 = 0x00,
        Alarm = 0x01,
        Delayed = 0x02,
        ThroughPassage = 0x03,
        StayAtHome = 0x04,
        Fire = 0x05,
        Repeater = 0x06,
        Keypad = 0x07,
        Tampering = 0x0A,
        GeneralAlarm = 0x0B,
        ArmingEdge = 0x0C,
        Unused = 0x0D,
        Silent = 0x10,
        RadioKeyFob = 0x20,
        DelayedOrAlarm = 0x21,
        ArmingImpulse = 0x22,
        ArmingTroughPassage = 0x23,
        RC60 = 0x60,
        NotInstalled = 0x0F,
        RepeaterSH = 0xFF,

        Immediate = Alarm,
        Zone24Hour = Alarm24,
        Normal24 = Alarm,
        Alarm24Alarm = Alarm,
        Fire24 = Fire,
        Temperature = Fire,
        StayHome = StayAtHome,
        StayAtHome24 = StayAtHome,
        ArmingAlarm = GeneralAlarm,
        LunAirReader = Keypad
    }
}
