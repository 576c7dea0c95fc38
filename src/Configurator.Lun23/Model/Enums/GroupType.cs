/*
 * Group kinds stored in one byte; the last three names alias earlier values.
 */
namespace NorbeRex.Lun23.Model.Enums
{
    public enum GroupType : byte
    {
        Unused = 0x00,
        Usual = 0x01,
        OR = 0x02,
        AND = 0x03,
        NotUsed = Unused,
        Or = OR,
        And = AND,
    }
}
