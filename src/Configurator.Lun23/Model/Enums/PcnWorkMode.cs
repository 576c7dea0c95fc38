/*
 * Four work modes with default int values 0 through 3, Phoenix first.
 */
namespace NorbeRex.Lun23.Model.Enums
{
    public enum PcnWorkMode
    {
        Phoenix,
        Web,
        SMS,
        TcpSurGard,
    }
}
