/*
 * Declares two byte-backed enums, each holding only the values zero and one.
 */
namespace NorbeRex.Lun11Mod5.ViewModel
{
    public enum ArmDis : byte
    {
        Disarm = 0,
        Arm = 1,
    }

    public enum ConfProxy : byte
    {
        CnfgProxy = 0,
        CnfgProxyOrig = 1,
    }
}
