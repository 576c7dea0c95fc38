/*
 * Byte-sized group kinds with codes 0 to 4; the later members are aliases that reuse those same
 * codes.
 */
using Languages;

namespace NorbeRex.Lun11Mod5.Model.Enums
{
    public enum GroupType : byte
    {
        Unused = 0,
        Usual = 1,
        OR = 2,
        AND = 3,
        Grif = 4,
        NotUsed = Unused,
        SimpleGroup = Usual,
        General = Usual,
        LogicalOR = OR,
        LogicalAND = AND,
        PoliceOTD = Grif
    }
}
