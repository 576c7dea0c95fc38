/*
 * Weekdays starting Monday, with implicit values from 0 to 6.
 */
namespace NorbeRex.Granat2.Model.Enums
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
