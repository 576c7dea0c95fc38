/*
 * Byte code for picture size: 0 is 360×288, 1 is 720×576.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum ResolutionEnum : byte
    {
        r_360X288 = 0,
        r_720X576 = 1
    }
}
