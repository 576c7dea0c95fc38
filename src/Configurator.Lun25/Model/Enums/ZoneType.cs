using System;

namespace NorbeRex.Lun25.Model.Enums
{
    /// <summary>
    /// Zone type: low nibble is the type, 0x10 silent, 0x20 key fob (values as in LUN-25 mod 2)
    /// </summary>
    [Flags]
    public enum ZoneType : byte
    {
        Alarm24 = 0x00,
        Alarm = 0x01,
        Delayed = 0x02,
        ThroughPassage = 0x03,
        StayAtHome = 0x04,
        Fire = 0x05,
        Repeater = 0x06,
        Keypad = 0x07,
        GeneralAlarm = 0x0B,
        ArmingEdge = 0x0C,
        Unused = 0x0D,
        RadioKeyFob = 0x20,
        DelayedOrAlarm = 0x21,
        ArmingImpulse = 0x22,
        ArmingTroughPassage = 0x23,
        RC60 = 0x60,
        RepeaterSH = 0xFF,

        Zone24 = Alarm,     // radio zones: their list names Alarm24 "alarm" and Zone24 "24 hours", so Zone24 cannot share Alarm24's code
        FireZone = Fire,
        StayAtHomeZone = StayAtHome
    }
}
