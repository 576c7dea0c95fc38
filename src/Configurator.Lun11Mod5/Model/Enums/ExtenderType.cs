/*
 * Two extender kinds numbered from 1, so 0 matches no member.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum ExtenderType
    {
        N = 1,
        E = 2
    }
}
