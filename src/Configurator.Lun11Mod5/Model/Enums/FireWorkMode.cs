/*
 * Three fire working modes with implicit values 0, 1 and 2.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum FireWorkMode
    {
        FirstAlarm,
        
        SecondAlarm,
        
        TwoOrMore
    }
}
