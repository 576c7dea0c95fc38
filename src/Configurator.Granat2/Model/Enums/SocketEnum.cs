/*
 * Byte of flags where only bit 0 has a name.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    [System.FlagsAttribute]
    public enum SocketEnum : byte
    {
        Enable = 0x1,
    }
}
