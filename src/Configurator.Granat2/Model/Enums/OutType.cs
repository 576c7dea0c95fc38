/*
 * Byte-sized output function codes running without gaps from Unused at 0 to Schedule at 19, so
 * each fits one byte field.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    public enum OutType : byte
    {
        Unused = 0,
        ArmingReady = 1,
        ArmedGroup = 2,
        ArmedAtHome = 3,
        ArmedNotAtHome = 4,
        Disarmed = 5,
        Fire = 6,
        Trouble = 7,
        PcnControl = 8,
        LedGroup = 9,
        LedArmedGroup = 10,
        RemoteLedDelay = 11,
        RemoteLedDelayAlarm = 12,
        ZoneRepeat = 13,
        ZoneRepeatBlink = 14,
        AlarmGroup = 15,
        AlarmGroupBlink = 16, 
        Siren = 17,
        UnderDures = 18,
        Schedule = 19
    };
}
