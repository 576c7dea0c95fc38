/*
 * Byte codes 0 to 11 for an output's role; Unused is 0, so a zero byte decodes as Unused.
 */
namespace NorbeRex.Lun23.Model.Enums
{
    public enum OutType : byte
    {
        Unused = 0,
        Siren = 1,
        LedGroup1 = 2,
        LedGroup2 = 3,
        AlarmOverall = 4,
        GroupAlarm1 = 5,
        GroupAlarm2 = 6,
        Fire = 7,
        PcnControl = 8,
        FireSensorSupply = 9,
        ArmedGroup1 = 10,
        ArmedGroup2 = 11,
    }
}
