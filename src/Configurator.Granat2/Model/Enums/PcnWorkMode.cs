/*
 * Int-backed work modes with explicit values 0 through 5, none being 0.
 */
namespace NorbeRex.Granat2.Model.Enums
{
    public enum PcnWorkMode
    {
        none = 0,
        Phoenix = 1,
        WebPcn = 2,
        TcpSurGard = 3,
        Sms = 4,
        SiaDc09 = 5
    }
}
