/*
 * DaysEnum numbers the days from Monday = 0 to Sunday = 6.
 */
namespace NorbeRex.Lun29C.Model.Enums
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
