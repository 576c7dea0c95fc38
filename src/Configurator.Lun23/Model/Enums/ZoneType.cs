/*
 * Byte zone codes; 0x00-0x0D are whole codes rather than bits, so Fire (0x05) shares bits with
 * Alarm and StayAtHome.
 */
using System;

namespace NorbeRex.Lun23.Model.Enums
{
    [Flags]
    public enum ZoneType : byte
    {
        Alarm24 = 0x00,
        Alarm = 0x01,
        Delayed = 0x02,
        ThroughPassage = 0x03,
        StayAtHome = 0x04,
        Fire = 0x05,
        Griff = 0x06,
        AKB = 0x07,
        Pow = 0x08,
        Siren = 0x09,
        Tamper = 0x0A,
        GeneralAlarm = 0x0B,
        ArmingEdge = 0xC,
        Unused = 0x0D,
        Silent = 0x10,
        RadioKeyFob = 0x20,
        /// <summary>
        /// RadioKeyFob 0x20 plus Alarm 0x01; the next two add 0x02 and 0x03.
        /// </summary>
        DelayedOrAlarm = 0x21,
        ArmingImpulse = 0x22,
        ThroughOrAlarm = 0x23,
    }
}
