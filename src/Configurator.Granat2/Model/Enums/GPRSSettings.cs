/*
 * Byte of combinable bits, for example Enable | DestinationIP = 5.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    [System.FlagsAttribute]
    public enum GPRSSettings : byte
    {
        Enable = 0x1,
        Roaming = 2,
        DestinationIP = 4,
    }
}
