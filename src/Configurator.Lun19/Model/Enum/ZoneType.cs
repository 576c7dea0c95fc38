/*
 * Byte codes for zone types: 0 to 13 in sequence, a second block from 51 to 55, and 255 for
 * RepeaterSH.
 */
using System;

namespace Configurator.Lun19.Model.Enum
{
    /// <summary>
    /// The values are plain codes, not bits. Fire (5) equals Alarm | StayAtHome (1 | 4), so
    /// HasFlag(ZoneType.Alarm) is true for Fire; compare zones with ==.
    /// </summary>
    [Flags]
    public enum ZoneType : byte
    {
        Alarm24         = 0,
        Alarm           = 1,
        Delayed         = 2,
        ThroughPassage  = 3,
        StayAtHome      = 4,
        Fire            = 5,
        Repeater        = 6,
        Battery         = 7,
        Power           = 8,
        Siren           = 9,
        Tamper          = 10,
        GeneralAlarm    = 11,
        ArmingEdge      = 12,   //принмулярная постановка
        Unused          = 13,       
        DelayedAlarm    = 51,
        ArmingPulse     = 52,  //импульсная постановка на охрану;
        Keychain        = 53,   //брелок
        RC60            = 54,   // RC-60 , Шлейф на постановку.
        ThroughOrAlarm  = 55,
        RepeaterSH      = 255,
        // Names ZoneViewModel uses for the values above
        Passage         = ThroughPassage,
        SilentAlarm     = DelayedAlarm,
        RC_60           = RC60,
        ThroughAlarm    = ThroughOrAlarm
    }
}
