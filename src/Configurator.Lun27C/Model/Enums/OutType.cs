/*
 * Byte-sized output roles, where a zeroed value reads as Unused.
 */
namespace NorbeRex.Lun27C.Model.Enums
{
    public enum OutType : byte
    {
        Unused,
        RemoteLED,
        PcnControl
    }
}
