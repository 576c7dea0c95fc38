/*
 * Byte-backed so it fits one byte; the last four names are aliases with equal values.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    public enum GroupType : byte
    {
        Unused = 0,
        Usual = 1,
        OR = 2,
        AND = 3,

        NotUsed = Unused,
        Usually = Usual,
        Or = OR,
        And = AND
    }
}
