/*
 * Picks a week within a month, and Last follows Fourth with the implicit value 4.
 */
namespace NorbeRex.Lun25.Model.Enums
{
    public enum WeekEnum
    {
        First,
        Second,
        Third,
        Fourth,
        Last
    }
}
