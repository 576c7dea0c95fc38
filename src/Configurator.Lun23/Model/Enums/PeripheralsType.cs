/*
 * Numbering starts at 1, so the default value 0 matches no named member.
 */
namespace NorbeRex.Lun23.Model.Enums
{
    public enum PeripheralsType
    {
        AddressSensor = 1, LindTM, Lind9M
    }
}
