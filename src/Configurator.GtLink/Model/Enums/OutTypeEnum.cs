/*
 * Byte-sized output contact mode, where NormallyOpen is 0 and NormallyClosed is 1.
 */
namespace NorbeRex.GtLink.Model.Enums
{
    public enum OutTypeEnum : byte
    {
        NormallyOpen,
        NormallyClosed
    }
}
