/*
 * Int-backed ordinals 0 to 4, with Last taking 4 by implicit numbering.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    public enum WeekEnum
    {
        First = 0,
        Second,
        Third,
        Fourth,
        Last
    }
}
