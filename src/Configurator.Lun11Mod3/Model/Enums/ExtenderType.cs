/*
 * Extender kinds with explicit values; zero has no named member.
 */
namespace NorbeRex.Lun11Mod3.Model.Enums
{
    public enum ExtenderType
    {
        N = 1,
        E = 2
    }
}
