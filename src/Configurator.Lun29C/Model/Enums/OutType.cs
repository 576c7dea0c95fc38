/*
 * OutType gives the one-byte output modes: Unused = 0, RemoteLED = 1, PcnControl = 2.
 */
namespace NorbeRex.Lun29C.Model.Enums
{
    public enum OutType : byte
    {
        Unused,
        RemoteLED,
        PcnControl
    }
}
