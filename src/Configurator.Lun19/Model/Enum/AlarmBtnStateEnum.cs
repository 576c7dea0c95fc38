/*
 * Button states: Disable is 0, then Alarm, Fire and Medical take 1 to 3.
 */
namespace NorbeRex.Lun19.Model.Enum
{
    public enum AlarmBtnStateEnum
    {
        Disable = 0,
        Alarm,
        Fire,
        Medical
    }
}
