/*
 * Ordinal week positions 0–4, with Last at 4 after Fourth.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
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
