/*
 * Defines output types as one-byte codes 0x09 through 0x0d.
 */
namespace NorbeRex.Lun11M.Model.Enums
{
    public enum OutTypeEnum : byte
    {
        ZONE_REPEAT_BLINK_PM = 0x09,

        GROUP_ALARM_BLINK_PM = 0x0a,

        SIREN_PM = 0x0b,

        REMOTE_LED_AND_ARM = 0x0c,

        UNDER_DURES = 0x0d
    }
}
