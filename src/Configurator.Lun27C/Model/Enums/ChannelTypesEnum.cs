/*
 * Lists channel kinds: two SIM slots, Wi-Fi and a placeholder.
 */
namespace NorbeRex.Lun27C.Model.Enums
{
    public enum ChannelTypesEnum
    {
        Sim1,
        Sim2,
        Wifi,
        Dummy,
        /// <summary>
        /// Shares value 3 with Dummy, so the two compare equal.
        /// </summary>
        Unknown = Dummy
    }
}
