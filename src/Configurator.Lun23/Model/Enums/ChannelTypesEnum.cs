/*
 * Sim1 is 0, Sim2 is 1, and Unknown aliases Dummy at 2.
 */
namespace NorbeRex.Lun23.Model.Enums
{
    public enum ChannelTypesEnum
    {
        Sim1,
        Sim2,
        Dummy,
        Unknown = Dummy,
    }
}
