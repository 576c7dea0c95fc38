/*
 * Week of a month, counted from First (0) up to Last (4).
 */
namespace NorbeRex.Lun25Mod2.Model.Enums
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
