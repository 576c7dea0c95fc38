/*
 * Peripheral kinds numbered from 1; no member has value 0.
 */
namespace NorbeRex.Lun11Mod5.Model.Enums
{
    /// <summary>
    /// UPSTACK_PeripheralsType_enum
    /// </summary>
    public enum PeripheralsType
    {
        AddressSensor = 1,
        LindTM = 2
    }
}
