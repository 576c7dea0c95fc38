/*
 * Byte zone codes marked as Flags, though most are plain sequential numbers.
 */
using System;

namespace NorbeRex.Granat2.Model.Enums
{
    /// <summary>
    /// Flags changes only formatting and HasFlag: ThroughPassage (3) passes HasFlag(Alarm) because
    /// bit 0 is set, and RepeaterSH (0xFF) passes HasFlag for every member.
    /// </summary>
    [Flags]
    public enum ZoneType : byte
    {
        Alarm24 = 0x0,
        Alarm = 0x1,
        Delayed = 0x2,
        ThroughPassage = 0x3,
        StayAtHome = 0x4,
        Fire = 0x5,
        Repeater = 0x6,
        WirelessKeyboard = 0x7,
        Pow = 0x8,
        Siren = 0x9,
        Tamper = 0xa,
        GeneralAlarm = 0xb,
        ArmingEdge = 0xc,
        Unused = 0xd,
        Silent = 0x10,
        RadioKeyFob = 0x20 ,
        DelayedOrAlarm = 0x21,
        ArmingImpulse = 0x22,
        ArmingTroughPassage = 0x23,
        RC60 = 0x60,
        RepeaterSH = 0xFF,
    }
}
