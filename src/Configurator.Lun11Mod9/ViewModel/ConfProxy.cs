/*
 * Defines a one-byte enum with two values: CnfgProxy is zero and CnfgProxyOrig is one.
 */
namespace NorbeRex.Lun11Mod9.ViewModel
{
    public enum ConfProxy : byte
    {
        CnfgProxy,
        CnfgProxyOrig
    }
}
