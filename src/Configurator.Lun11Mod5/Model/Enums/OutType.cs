/*
 * One-byte output function code, 0 (Unused) through 19 (FireExitIndicator) with no gaps; it is not
 * a flags type, so an output holds one of these values rather than combined bits.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum OutType : byte
    {
        Unused = 0,

        Armed = 1,
        
        Fire = 2,
        
        Trouble = 3,
        
        ArmingReady = 4,
        
        ZoneRepeat = 5,
        
        PcnControl = 6,
        
        RemoteLED = 7,
        
        PowerSupply =  8,
        
        ZoneRepeatBlinkPm = 9,
        
        GroupAlarmBlinkPm = 10,
        
        SirenPm = 11,
        
        RemoteLedAndArm = 12,
        
        UnderDures = 13,

        FailureFire = 14,

        Disarmed = 15,

        RemoteLed_delay = 16,

        RemoteLed_delay_alarm = 17,

        AtHomePm = 18,

        FireExitIndicator = 19
    }
}
