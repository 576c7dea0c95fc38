/*
 * Months in calendar order, with implicit values from 0 for January to 11 for December.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    public enum MonthEnum
    {
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
