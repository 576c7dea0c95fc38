/*
 * ChannelTypesEnum gives channel slot values 0 to 2; Unknown shares value 3 with Dummy.
 */
namespace NorbeRex.Lun29C.Model.Enums
{
    public enum ChannelTypesEnum
    {
        Sim1,
        Sim2,
        Wifi,
        Dummy,
        Unknown = Dummy
    }
}
