/*
 * Days are numbered 1 for Monday to 7 for Sunday, so 0, the default of an unset field, names no
 * day.
 */
namespace NorbeRex.Lun25Mod2.Model.Enums
{
    /// <summary>
    /// Дни недели
    /// </summary>
    public enum DaysEnum
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 3,
        Thursday = 4,
        Friday = 5,
        Saturday = 6,
        Sunday = 7
    }
}
