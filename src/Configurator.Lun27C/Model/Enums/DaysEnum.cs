/*
 * Names the seven weekdays starting from Monday, so Monday has value 0 and Sunday 6.
 */
namespace NorbeRex.Lun27C.Model.Enums
{
    public enum DaysEnum
    {
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday
    }
}
