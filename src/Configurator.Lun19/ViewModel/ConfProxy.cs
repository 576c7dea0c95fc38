/*
 * Byte-backed pair: CnfgProxy is 0 and CnfgProxyOrig is 1.
 */
namespace NorbeRex.Lun19.ViewModel
{
    public enum ConfProxy : byte
    {
        CnfgProxy,
        CnfgProxyOrig
    }
}
